// Plays Android's part: launches MainActivity as the system would and prints the page the app shows.
using System;
using Android.App;
using DalroTia.Droid;
using Xamarin.Forms;
using Application = Xamarin.Forms.Application;

new Instrumentation().CallActivityOnCreate(new MainActivity(), null);
var shown = Application.Current.MainPage;
Console.WriteLine(((shown as NavigationPage)?.CurrentPage ?? shown).GetType().Name);
