using System;
using Android.Runtime;

namespace Tvo.Webrtc
{
    // Metadata.xml XPath interface reference: path="/api/package[@name='tvo.webrtc']/interface[@name='Predicate']"
    [Register("tvo/webrtc/Predicate", "", "Tvo.Webrtc.IPredicateInvoker")]
    [global::Java.Interop.JavaTypeParameters (new string [] {"T"})]
    public partial interface IPredicate : IJavaObject, IDisposable
    {
		// Metadata.xml XPath method reference: path="/api/package[@name='tvo.webrtc']/interface[@name='Predicate']/method[@name='test' and count(parameter)=1 and parameter[1][@name='p0' and @type='T']]"
		[Register ("test", "(Ljava/lang/Object;)Z", "GetTest_Ljava_lang_Object_Handler:Tvo.Webrtc.IPredicateInvoker, TwilioVoice.Android")]
		bool Test (Java.Lang.Object? p0);

    }
}
