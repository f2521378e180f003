// Stand-in for the Xamarin.Kotlin.StdLib binding: Kotlin.Unit and the Function2 interface that Kotlin lambdas bind to.
using Android.Runtime;

namespace Kotlin
{
    [Register("kotlin/Unit", DoNotGenerateAcw = true)]
    public sealed class Unit : Java.Lang.Object
    {
        Unit() { }
        public static Unit Instance { get; } = new Unit();
        public override string ToString() => "kotlin.Unit";
    }
}

namespace Kotlin.Jvm.Functions
{
    [Register("kotlin/jvm/functions/Function2", "", "Kotlin.Jvm.Functions.IFunction2Invoker")]
    public interface IFunction2 : IJavaObject
    {
        Java.Lang.Object Invoke(Java.Lang.Object p0, Java.Lang.Object p1);
    }
}
