/*
 * Replaces the renderer for every MasterDetailPage with one that sets each child view's TopPadding
 * property to 0 by reflection before handing the child to the base renderer.
 */
using System.Reflection;
using Android.Content;
using Android.Views;
using Xamarin.Forms.Platform.Android.AppCompat;

[assembly: Xamarin.Forms.ExportRenderer(typeof(Xamarin.Forms.MasterDetailPage), typeof(SolneNex.Droid.CustomMasterDetailRenderer))]

namespace SolneNex.Droid
{
    public class CustomMasterDetailRenderer : MasterDetailPageRenderer
    {
        public CustomMasterDetailRenderer(Context context) : base(context)
        {
        }

        public override void AddView(View child)
        {
            var type = child.GetType();
            // The child's runtime type must expose a TopPadding property settable from an int;
            // otherwise prop is null and the SetValue call throws.
            var prop = type.GetRuntimeProperty("TopPadding");
            prop.SetValue(child, 0);

            base.AddView(child);
        }
    }
}
