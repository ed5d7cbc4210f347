using System;
using System.Windows.Forms;

namespace CALLEMEX.JalviRen.Monitors
{
    // IMPORTANT NOTICE: As concrete implementations are completed, any changes to this
    // interface requires recompile of JalviRen Service and possibley the Config UI

    /// <summary>
    /// Main interface for concrete monitoring implementations.
    /// </summary>
    /// <remarks>
    /// This interface defines the methods and properties that concrete implementations
    /// must define as part of the monitoring API for JalviRen.
    /// </remarks>
    public interface IMonitor
    {
        /// <summary>
        /// Call called to initialize monitor.
        /// </summary>
        /// <param name="settingsManager">class to manage configuration document</param>
        void Initialize(ISettingsManager settingsManager);

        /// <summary>
        /// Unique id required of all monitors.
        /// </summary>
        /// <remarks>
        /// Note: wrapping value in parenthesis causes exception during intialization if property 
        /// is empty. Since this property is not currently used only provide getter to prevent
        /// class for being loaded.
        /// </remarks>
        Guid ID { get;}

        /// <summary>
        /// Assigned name of monitor.
        /// </summary>
        string Name { get; }

        /// <summary>
        /// Called to process a reading that came in from a node.
        /// </summary>
        /// <param name="reading">Reading to process</param>
        void Process(Reading reading);

        /// <summary>
        /// Show form created for user to configure the behavior of the concrete monitor,
        /// e.g. device IP address and port settings for PDA monitor
        /// </summary>
        /// <param name="isModal">true if NOT an MDI form, otherwise false</param>
        System.Windows.Forms.Form CreateConfigurationForm(out bool isModal);

        /// <summary>
        /// Called when JalviRen service is shutting down.
        /// </summary>
        void Shutdown();  
    }
}
