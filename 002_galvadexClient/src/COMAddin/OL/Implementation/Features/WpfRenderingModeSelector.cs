/*
 * Switches WPF to software-only rendering for the whole process in two cases: when the
 * configuration setting asks for it, or when the graphics tier reports no hardware acceleration.
 * Otherwise the default mode is left unchanged.
 */
using NLog;
using System.Windows.Interop;
using System.Windows.Media;

namespace galvadex.Client.COMAddin.OL.Implementation.Features
{
    /// <summary>
    /// Manages rendering mode selection for WPF rendering mode in COlAddinWindow.xaml.
    /// </summary>
    public static class WpfRenderingModeSelector
    {
        static Logger logger = LogManager.GetCurrentClassLogger();

        public static void SetRenderingMode()
        {
            if (CConfig.settings.rtOps.disableHardwareRendering)
            {
                logger.Info("Forcing software rendering mode because software rendering mode is set in the registry.");
                RenderOptions.ProcessRenderMode = RenderMode.SoftwareOnly;
                return;
            }

            // RenderCapability.Tier keeps the rendering tier in its high word, so shifting right
            // by 16 gives 0 on systems with no hardware acceleration.
            if (ForceSoftwareRendering)
            {
                logger.Info("Software rendering mode active. System is not capable of hardware mode.");
                RenderOptions.ProcessRenderMode = RenderMode.SoftwareOnly;
            }
        }

        /// <summary>
        /// Gets if hardware mode is not supported.
        /// </summary>
        private static bool ForceSoftwareRendering => RenderCapability.Tier >> 16 == 0;
    }
}
