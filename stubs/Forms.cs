// Stand-in for Xamarin.Forms' Android platform, on the stand-in phone whose screen is the console.
using System;
using System.Reflection;
using Android.Content;
using Android.OS;
using Xamarin.Forms.Internals;

namespace Xamarin.Forms
{
	public static class Forms
	{
		public static Context Context { get; private set; }

		public static void Init(Context context, Bundle bundle)
		{
			Context = context;
			Device.PlatformServices = DispatchProxy.Create<IPlatformServices, PlatformServices>();
			DependencyService.Register<ISystemResourcesProvider, SystemResources>();
			MessagingCenter.Unsubscribe<Page, AlertArguments>(typeof(Forms), Page.AlertSignalName);
			// Alerts are written to the console as title, message and cancel text in brackets,
			// where Xamarin.Forms shows a dialog.
			MessagingCenter.Subscribe<Page, AlertArguments>(typeof(Forms), Page.AlertSignalName, (page, alert) => Console.WriteLine($"{alert.Title}: {alert.Message} [{alert.Cancel}]"));
		}

		class PlatformServices : DispatchProxy
		{
			protected override object Invoke(MethodInfo method, object[] args) => method.Name switch
			{
				"GetAssemblies" => AppDomain.CurrentDomain.GetAssemblies(),
				"get_RequestedTheme" => OSAppTheme.Unspecified,
				"get_IsInvokeRequired" => false,
				_ => throw new NotSupportedException(method.Name)
			};
		}

		class SystemResources : ISystemResourcesProvider
		{
			public IResourceDictionary GetSystemResources() => new ResourceDictionary();
		}
	}
}

namespace Xamarin.Forms.Platform.Android
{
	public class FormsApplicationActivity : global::Android.App.Activity
	{
		Application application;
		bool started;

		protected void LoadApplication(Application application)
		{
			this.application = application;
			application.MainPage.IsPlatformEnabled = true;
		}

		protected override void OnStart()
		{
			if (started)
				application.SendResume();
			else
				application.SendStart();
			started = true;
		}

		protected override void OnStop() => application.SendSleep();
	}
}
