// Stand-in for Xamarin.Forms.Platform.Android.FormsAppCompatActivity: the activity that hosts a Forms Application.
// LoadApplication makes the app the current Forms Application and starts it (its OnStart); the activity's lifecycle then
// sends the app to sleep (OnPause/OnStop) and resumes it (OnResume); the back button goes to the app's page first;
// the main page appears when it is shown, and so does a master-detail page's Detail when it is replaced and a tabbed
// page's tab when another is chosen.
using System;
using System.Linq;
using Android.Content;
using Android.OS;
using Android.Runtime;
using AndroidX.AppCompat.App;

namespace Xamarin.Forms.Platform.Android
{
    public class FormsAppCompatActivity : AppCompatActivity
    {
        Xamarin.Forms.Application application;
        bool started;
        bool sleeping;

        protected FormsAppCompatActivity() { }
        protected FormsAppCompatActivity(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        public delegate bool BackButtonPressedEventHandler(object sender, EventArgs e);

        public event BackButtonPressedEventHandler BackPressed;

        protected void LoadApplication(Xamarin.Forms.Application application)
        {
            this.application = application ?? throw new ArgumentNullException(nameof(application));
            if (Xamarin.Forms.Application.Current != application)
                Xamarin.Forms.Application.Current = application;
            // As the platform's page renderer does: the page shown (and the page it shows) appears, the one replaced disappears.
            application.PropertyChanging += (s, e) => { if (e.PropertyName == nameof(Xamarin.Forms.Application.MainPage)) Disappear(application.MainPage); };
            application.PropertyChanged += (s, e) => { if (e.PropertyName == nameof(Xamarin.Forms.Application.MainPage)) Appear(application.MainPage); };
            if (!started)
            {
                started = true;
                Appear(application.MainPage);
                application.SendStart();
            }
        }

        // A shown page appears (and disappears when replaced), and so do the detail page a master-detail page shows and
        // a tabbed page's current tab (navigation pages pass it on to their current page themselves).
        static void Appear(Page page)
        {
            page?.SendAppearing();
#pragma warning disable CS0618
            if (page is MasterDetailPage masterDetail) AppearWithDetail(masterDetail, () => masterDetail.Detail);
#pragma warning restore CS0618
            else if (page is FlyoutPage flyout) AppearWithDetail(flyout, () => flyout.Detail);
            else if (page is TabbedPage tabs) AppearWithDetail(tabs, () => tabs.CurrentPage, nameof(TabbedPage.CurrentPage));
            else if (page is NavigationPage navigation)
            {
                // A push or a pop shows another page of the stack, as the navigation renderer does.
                if (Watched.Add(navigation))
                {
                    navigation.Pushed += (s, e) => { Disappear(navigation.Navigation.NavigationStack.Reverse().Skip(1).FirstOrDefault()); Appear(e.Page); };
                    navigation.Popped += (s, e) => { Disappear(e.Page); Appear(navigation.CurrentPage); };
                }
                Appear(navigation.CurrentPage);
            }
        }

        // While the master-detail page is shown, a Detail replaced disappears and the new one appears, as its renderer does
        // (and a tabbed page's tab when another is chosen).
        static void AppearWithDetail(Page page, Func<Page> detail, string property = "Detail")
        {
            Shown.Add(page);
            if (Watched.Add(page))
            {
                page.PropertyChanging += (s, e) => { if (e.PropertyName == property && Shown.Contains(page)) Disappear(detail()); };
                page.PropertyChanged += (s, e) => { if (e.PropertyName == property && Shown.Contains(page)) Appear(detail()); };
            }
            Appear(detail());
        }

        static readonly System.Collections.Generic.HashSet<Page> Watched = new System.Collections.Generic.HashSet<Page>();
        static readonly System.Collections.Generic.HashSet<Page> Shown = new System.Collections.Generic.HashSet<Page>();

        static void Disappear(Page page)
        {
            page?.SendDisappearing();
            if (page != null) Shown.Remove(page);
#pragma warning disable CS0618
            if (page is MasterDetailPage masterDetail) Disappear(masterDetail.Detail);
#pragma warning restore CS0618
            else if (page is FlyoutPage flyout) Disappear(flyout.Detail);
            else if (page is NavigationPage navigation) Disappear(navigation.CurrentPage);
        }

        protected override void OnCreate(Bundle savedInstanceState) => base.OnCreate(savedInstanceState);

        protected override void OnStart() => base.OnStart();

        protected override void OnResume()
        {
            base.OnResume();
            if (application != null && sleeping)
            {
                sleeping = false;
                application.SendResume();
            }
        }

        protected override void OnPause()
        {
            base.OnPause();
            Sleep();
        }

        protected override void OnStop()
        {
            base.OnStop();
            Sleep();
        }

        void Sleep()
        {
            if (application == null || !started || sleeping) return;
            sleeping = true;
            application.SendSleep();
        }

        protected override void OnDestroy() => base.OnDestroy();

        protected override void OnNewIntent(Intent intent) => base.OnNewIntent(intent);

        public override void OnBackPressed()
        {
            if (BackPressed != null && BackPressed(this, EventArgs.Empty)) return;
            if (application?.MainPage != null && application.MainPage.SendBackButtonPressed()) return;
            base.OnBackPressed();
        }
    }
}
