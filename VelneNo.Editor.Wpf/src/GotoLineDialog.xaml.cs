using VelneNo.Common;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows;
using System.Windows.Forms;

namespace VelneNo.Editor.Wpf
{

	/// <summary>
	/// Interaction logic for GotoLineDialog.xaml
	/// </summary>
	[DesignTimeVisible(false)]
	public partial class GotoLineDialog : Window, IGotoLineDialog
	{
		/// <summary>
		/// Set only by the OK handler and read by Execute after ShowDialog returns; it is reset
		/// before each show so a cancelled or closed run reports false.
		/// </summary>
		private bool _accepted;

		public GotoLineDialog()
		{
			InitializeComponent();
		}

		protected override void OnSourceInitialized(EventArgs e)
		{
			WindowIconHelper.RemoveIcon(this);
		}

		public int Line
		{
			// The box shows 1-based numbers while callers use 0-based ones, so the text "10" reads
			// back as 9.
			get { return int.Parse(LineNumberTextBox.Text) - 1; }
			set { LineNumberTextBox.Text = (value + 1).ToString(); }
		}

		public int Lines
		{
			set { PromptLabel.Content = string.Format(StringConsts.LineNumberCaption, 1, value); }
		}

		public virtual bool Execute(object sender, int lines, ref int line)
		{
			return Execute(sender, lines, ref line, null);
		}
		public virtual bool Execute(object sender, int lines, ref int line, Window owner)
		{
			Lines = lines;
			Line = line;
			Owner = owner;
			_accepted = false;
			// Blocks until the dialog is hidden; only an accepted run writes the new 0-based line
			// back through the ref parameter.
			ShowDialog();
			if (_accepted)
			{
				line = Line;
				return true;
			}
			return false;
		}

		protected override void OnActivated(EventArgs e)
		{
            base.OnActivated(e);
			// Selecting all text on each activation lets typing replace the old number.
			LineNumberTextBox.SelectAll();
			LineNumberTextBox.Focus();
		}
        
        #region Component members
        public event HelpEventHandler HelpRequested;

		public Font Font { get; set; }
		#endregion

		protected override void OnClosing(CancelEventArgs e)
		{
			// Closing is cancelled and the window is only hidden, which ends ShowDialog and keeps
			// the instance usable for later Execute calls.
			Visibility = Visibility.Hidden;
			e.Cancel = true;
		}

		private void OkButton_Click(object sender, RoutedEventArgs e)
		{
			// Text that is no number is rejected and the dialog stays open.
			int line;
			if (!int.TryParse(LineNumberTextBox.Text, out line))
				return;
			_accepted = true;
			Close();
		}

		private void CancelButton_Click(object sender, RoutedEventArgs e)
		{
			_accepted = false;
			Close();
		}
	}
}
