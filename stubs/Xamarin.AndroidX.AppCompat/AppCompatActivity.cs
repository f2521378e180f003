// Stand-in for the Xamarin.AndroidX.AppCompat binding: AppCompatActivity, an Android.App.Activity (the AndroidX
// FragmentActivity/ComponentActivity layers between them are not called by the app and are left out).
using System;
using Android.Runtime;

namespace AndroidX.AppCompat.App
{
    public class AppCompatActivity : Android.App.Activity
    {
        public AppCompatActivity() { }
        protected AppCompatActivity(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
    }
}
