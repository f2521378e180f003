/*
 * A content view whose ToolTipRefresh re-applies the tooltip on callerIdGrid only when it already
 * has one, logging any exception instead of throwing.
 */
using System;
using CalbeVio.Effects;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CalbeVio.Views.Configuration.ContentViews.CallForwardingView
{
    public partial class EnsureCall : ContentView
    {
        static readonly NLog.Logger Logger = NLog.LogManager.GetCurrentClassLogger();
        
        public EnsureCall()
        {
            InitializeComponent();
        }
        public void ToolTipRefresh()
        {
            try
            {
                if (ControlTooltipEffect.GetHasTooltip(callerIdGrid))
                {
                    // The flag is turned off and back on because setting true alone would leave
                    // the value unchanged.
                    ControlTooltipEffect.SetHasTooltip(callerIdGrid, false);
                    ControlTooltipEffect.SetHasTooltip(callerIdGrid, true);
                }
            }
            catch (Exception e)
            {
                Logger.Error(e);
            }
        }
    }
}
