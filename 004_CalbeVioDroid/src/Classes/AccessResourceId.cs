/*
 * Maps a mipmap resource name to its generated integer id for shared code, which reaches this
 * class through the Xamarin.Forms dependency registration below.
 */
using System;
using Android.App;
using Android.OS;
using Android.Widget;
using CalbeVio.Interfaces;
using Xamarin.Forms;
[assembly:Dependency(typeof(CalbeVio.Droid.Classes.AccessResourceId))]
namespace CalbeVio.Droid.Classes
{
    public class AccessResourceId : IResourceId
    {
        static readonly NLog.Logger Logger = NLog.LogManager.GetCurrentClassLogger();
        public int GetResourceId(string FileName)
        {
            try
            {
                // An unknown name makes GetField return null, so GetValue throws; the catch then
                // logs and returns 0 instead of raising.
                int resourceId = (int)typeof(Resource.Mipmap).GetField(FileName).GetValue(null);
                return resourceId;
            }
            catch (System.Exception e)
            {
                Logger.Error(e);
                return 0;
            }
        }
    }
}
