// Stand-in for the PrivoFen REST API, which can't be had here. Start it with
// --urls http://127.0.0.1:PORT; without --urls it takes a free port of 127.0.0.1 and prints it.
using System;
using Microsoft.Extensions.Hosting;
using PrivoFenApi;

var app = PrivoFenApiServer.Create(args);
app.Start();
Console.WriteLine("PrivoFen API stand-in listening on " + string.Join(", ", app.Urls));
app.WaitForShutdown();
