using System;
using System.Windows;
using System.Windows.Controls;
using System.ComponentModel;

using VelneNo.Common;

namespace VelneNo.Editor.Wpf
{
    /// <summary>
    /// An abstract interface for printing an editor.
    /// </summary>
    public interface IPrintingWPF
    {
        /// <summary>
        /// Assigns properties of specified object to these properties.
        /// </summary>
        /// <param name="source">specified object</param>
        void Assign(IPrintingWPF source);

		/// <summary>
		/// Prints document.
		/// </summary>
        void Print();

        /// <summary>
        /// Shows page view dialog.
        /// </summary>
        bool ExecutePrintPreviewDialog(DependencyObject ownerwnd);

        /// <summary>
        /// Shows printer dialog.
        /// </summary>
        bool ExecutePrintDialog();

        /// <summary>
        /// Shows print options dialog.
        /// </summary>
        bool ExecutePrintOptionsDialog();

        /// <summary>
        /// Reset Printi Options.
        /// </summary>
        void ResetOptions();

        /// <summary>
        /// Reset Printi Options.
        /// </summary>
        void ResetAllowedOptions();

        /// <summary>
        /// Is called in first time when PrintControl should be initialized.
        /// </summary>
        void OnInitialized();

        #region Properties

        /// <summary>
        /// A printer document.
        /// </summary>
        EditorPrintDocument PrintDocument { get; }

        /// <summary>
        /// A printing options.
        /// </summary>
        PrintOptions Options { get; set; }

		/// <summary>
		/// A printing allowed options.
		/// </summary>
		PrintOptions AllowedOptions { get; set; }

        /// <summary>
        /// The standart print dialog.
        /// </summary>
        PrintDialog PrintDialog { get; }

        /// <summary>
        /// The special print options dialog.
        /// </summary>
        IPrintOptionsDialog PrintOptionsDialog { get; set; }

        /// <summary>
        /// True if the PrintOptions dialog will apear before printing.
        /// </summary>
        bool ShowPrintOptionsDialog { get; set; }

        /// <summary>
        /// An interface for load/save print options to a store.
        /// </summary>
        ISerializationInfo SerializationInfo { get; set; }

        #endregion Properties

        #region Events

        /// <summary>
        /// Occurs when page view dialog is initialized.
        /// </summary>
        event EventHandler Initialized;

        #endregion Events

    };

}
