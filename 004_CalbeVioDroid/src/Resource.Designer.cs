#pragma warning disable 1591

namespace CalbeVio.Droid {
	
	
	/// <summary>
	///  AUTO-GENERATED, DO NOT MANUALLY UPDATE
	/// </summary>
	[global::System.CodeDom.Compiler.GeneratedCodeAttribute("Xamarin.Android.Build.Tasks", "13.2.2.120")]
	public partial class Resource {
		
		static Resource() {
			global::Android.Runtime.ResourceIdManager.UpdateIdValues();
		}
	}
}
