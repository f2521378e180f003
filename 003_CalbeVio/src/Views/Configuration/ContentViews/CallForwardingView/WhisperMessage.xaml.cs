/*
 * A Xamarin.Forms content view whose ToolTipRefresh toggles the tooltip effect off and on for two
 * grids, logging any exception instead of throwing it.
 */
using NLog;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CalbeVio.Views.Configuration.ContentViews.CallForwardingView
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class WhisperMessage : ContentView
    {
        private static readonly NLog.Logger Logger = NLog.LogManager.GetCurrentClassLogger();
        public WhisperMessage()
        {
            InitializeComponent();
        }


        public void ToolTipRefresh()
        {

            try
            {
                // Only a grid that already has the tooltip flag is toggled, so a grid without a
                // tooltip stays without one.
                if (CalbeVio.Effects.ControlTooltipEffect.GetHasTooltip(whisperGrid1))
                {
                    // Clearing the flag first makes the following set to true an actual change of
                    // the value rather than a repeat.
                    CalbeVio.Effects.ControlTooltipEffect.SetHasTooltip(whisperGrid1, false);
                    CalbeVio.Effects.ControlTooltipEffect.SetHasTooltip(whisperGrid1, true);
                }

                if (CalbeVio.Effects.ControlTooltipEffect.GetHasTooltip(whisperGrid2))
                {
                    CalbeVio.Effects.ControlTooltipEffect.SetHasTooltip(whisperGrid2, false);
                    CalbeVio.Effects.ControlTooltipEffect.SetHasTooltip(whisperGrid2, true);
                }
            }
            catch (Exception ex)
            {
                // If the first grid throws, the second grid is not toggled.
                Logger.Error(ex);

            }
        }
    }
}
