/*
 * Opens a PDF file in another installed app. It turns the path into a content URI through a
 * FileProvider with a fixed authority, then builds a view intent that grants read access. The
 * activity is started on the main thread, and any failure shows a short toast instead of being
 * thrown.
 */
using System;
using Android.App;
using Android.Content;
using Android.Net;
using Android.Widget;
using Java.IO;
using SolneNex.Platform;
using Xamarin.Essentials;

namespace SolneNex.Droid.Platform
{
    public class PdfViewer_droid : IPdfViewer
    {
        private readonly Context _context;

        public PdfViewer_droid()
        {
            // The context is taken from MainActivity.Instance at construction, so that activity
            // must already exist.
            _context = MainActivity.Instance;
        }

        public void View(String path)
        {
            if (String.IsNullOrEmpty(path))
            {
                throw new ArgumentException("path is null or empty", nameof(path));
            }
            try
            {
                var file = new File(path);

                var uri = Android.Support.V4.Content.FileProvider.GetUriForFile(_context, "com.privofen.solnenex.fileprovider", file);

                Intent intent = new Intent(Intent.ActionView);
                intent.SetDataAndType(uri, "application/pdf");
                // GrantReadUriPermission lets the receiving viewer read the content URI without
                // broader storage permission.
                intent.SetFlags(ActivityFlags.NewTask | ActivityFlags.NewDocument | ActivityFlags.GrantReadUriPermission);

                // StartActivity runs later on the main thread, where the outer catch cannot see
                // its exceptions, so it needs its own handler.
                MainThread.BeginInvokeOnMainThread(() =>
                {
                    try
                    {
                        _context.StartActivity(intent);
                    }
                    catch (Exception)
                    {
                        // This toast covers the case where no app is installed that accepts
                        // application/pdf.
                        Toast.MakeText(_context, "No application available to view PDF", ToastLength.Short).Show();
                    }
                });
            }
            catch (Exception)
            {
                Toast.MakeText(_context, "Unable to open PDF", ToastLength.Short).Show();
            }
        }
    }
}
