using System.Diagnostics;
using System.Net;
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using System.Runtime.CompilerServices;
using Microsoft.VisualBasic.CompilerServices;
using System.IO;

namespace SDKDownloader
{
    [global::Microsoft.VisualBasic.CompilerServices.DesignerGenerated()]
    public class SDKDownloaderForm : System.Windows.Forms.Form
    {
        private System.ComponentModel.IContainer components;
        public SDKDownloaderForm()
        {
            m_sdkdocs_bytes = 0;
            m_sdkdocs_progress = 0;

            this.Load += new System.EventHandler(this.SDKDownloaderForm_Load);
            this.InitializeComponent();
        }

        //Form overrides dispose to clean up the component list.
        [System.Diagnostics.DebuggerNonUserCode()]
        protected override void Dispose(bool disposing)
        {
            try
            {
                if (disposing && components != null)
                {
                    components.Dispose();
                }
            }
            finally
            {
                base.Dispose(disposing);
            }
        }

        //Required by the Windows Form Designer
        //NOTE: The following procedure is required by the Windows Form Designer
        //It can be modified using the Windows Form Designer.  
        //Do not modify it using the code editor.
        [System.Diagnostics.DebuggerStepThrough()]
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SDKDownloader.SDKDownloaderForm));
            this.pnlControls = new System.Windows.Forms.Panel();
            this.btnCancel = new System.Windows.Forms.Button();
            this.tmrProgress = new System.Windows.Forms.Timer(this.components);
            this.pnlProgress = new SDKDownloader.DB_Panel();
            this.pnlControls.SuspendLayout();
            this.SuspendLayout();
            //
            //pnlControls
            //
            this.pnlControls.Controls.Add(this.btnCancel);
            this.pnlControls.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.pnlControls.Location = new System.Drawing.Point(3, 210);
            this.pnlControls.Name = "pnlControls";
            this.pnlControls.Padding = new System.Windows.Forms.Padding(0, 8, 0, 0);
            this.pnlControls.Size = new System.Drawing.Size(274, 32);
            this.pnlControls.TabIndex = 1;
            //
            //btnCancel
            //
            this.btnCancel.Dock = System.Windows.Forms.DockStyle.Right;
            this.btnCancel.Location = new System.Drawing.Point(194, 8);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(80, 24);
            this.btnCancel.TabIndex = 0;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            //
            //tmrProgress
            //
            this.tmrProgress.Interval = 500;
            //
            //pnlProgress
            //
            this.pnlProgress.BackColor = System.Drawing.SystemColors.Window;
            this.pnlProgress.BackgroundImage = global::SDKDownloader.My.Resources.Resources._01;
            this.pnlProgress.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.pnlProgress.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.pnlProgress.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlProgress.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.pnlProgress.ForeColor = System.Drawing.Color.DimGray;
            this.pnlProgress.Location = new System.Drawing.Point(3, 3);
            this.pnlProgress.Name = "pnlProgress";
            this.pnlProgress.Size = new System.Drawing.Size(274, 207);
            this.pnlProgress.TabIndex = 2;
            //
            //SDKDownloaderForm
            //
            this.AutoScaleDimensions = new System.Drawing.SizeF(6, 13);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(280, 245);
            this.Controls.Add(this.pnlProgress);
            this.Controls.Add(this.pnlControls);
            this.DoubleBuffered = true;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = (System.Drawing.Icon)resources.GetObject("$this.Icon");
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SDKDownloaderForm";
            this.Padding = new System.Windows.Forms.Padding(3);
            this.ShowIcon = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Grasshopper SDK Documentation";
            this.pnlControls.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        internal virtual System.Windows.Forms.Panel pnlControls
        {
            [System.Diagnostics.DebuggerNonUserCode()]
            get
            {
                return _pnlControls;
            }
            [System.Diagnostics.DebuggerNonUserCode(), MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                _pnlControls = value;
            }
        }

        private System.Windows.Forms.Panel _pnlControls;

        internal virtual System.Windows.Forms.Button btnCancel
        {
            [System.Diagnostics.DebuggerNonUserCode()]
            get
            {
                return _btnCancel;
            }
            [System.Diagnostics.DebuggerNonUserCode(), MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                EventHandler eventHandler = this.btnCancel_Click;
                if (_btnCancel != null)
                {
                    _btnCancel.Click -= eventHandler;
                }

                _btnCancel = value;
                if (_btnCancel != null)
                {
                    _btnCancel.Click += eventHandler;
                }
            }
        }

        private System.Windows.Forms.Button _btnCancel;

        internal virtual System.Windows.Forms.Timer tmrProgress
        {
            [System.Diagnostics.DebuggerNonUserCode()]
            get
            {
                return _tmrProgress;
            }
            [System.Diagnostics.DebuggerNonUserCode(), MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                EventHandler eventHandler = this.tmrProgress_Tick;
                if (_tmrProgress != null)
                {
                    _tmrProgress.Tick -= eventHandler;
                }

                _tmrProgress = value;
                if (_tmrProgress != null)
                {
                    _tmrProgress.Tick += eventHandler;
                }
            }
        }

        private System.Windows.Forms.Timer _tmrProgress;

        internal virtual SDKDownloader.DB_Panel pnlProgress
        {
            [System.Diagnostics.DebuggerNonUserCode()]
            get
            {
                return _pnlProgress;
            }
            [System.Diagnostics.DebuggerNonUserCode(), MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                _pnlProgress = value;
            }
        }

        private SDKDownloader.DB_Panel _pnlProgress;

        private WebClient m_client;
        private string m_sdkdocs_target;
        private int m_sdkdocs_progress;
        private long m_sdkdocs_bytes;

        [MethodImpl(MethodImplOptions.NoInlining | MethodImplOptions.NoOptimization)]
        private void SDKDownloaderForm_Load(object sender, System.EventArgs e)
        {
            if (!SDKDownloader.My.MyProject.Computer.Network.IsAvailable)
            {
                MessageBox.Show("You don't seem to be connected to a network, I'm afraid I cannot download the Grasshopper SDK documentation...", "Download problem", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
                ProjectData.EndApp();
            }

            SaveFileDialog dlgSave = new SaveFileDialog();
            dlgSave.Title = "Save Grasshopper SDK Documentation As...";
            dlgSave.FileName = "Grasshopper SDK";
            dlgSave.Filter = "Windows Help file (*.chm)|*.chm";

            DialogResult result = dlgSave.ShowDialog();

            if (result == System.Windows.Forms.DialogResult.OK)
            {
                m_sdkdocs_target = dlgSave.FileName;
                if (string.IsNullOrEmpty(m_sdkdocs_target))
                {
                    ProjectData.EndApp();
                }
            }
            else
            {
                ProjectData.EndApp();
            }

            try
            {
                ServicePointManager.SecurityProtocol |= SecurityProtocolType.Tls12;
                m_client = new WebClient();
                m_client.DownloadProgressChanged += WebClientProgressChanged;
                m_client.DownloadDataCompleted += WebClientDownloadCompleted;
                tmrProgress.Start();
                m_client.DownloadDataAsync(new Uri(System.Configuration.ConfigurationManager.AppSettings["SDKDocumentationAddress"]));
            }
            catch (System.Exception ex)
            {
                ProjectData.SetProjectError(ex);
                ProjectData.EndApp();
                ProjectData.ClearProjectError();
            }
        }

        private void tmrProgress_Tick(object sender, System.EventArgs e)
        {
            // The previous frame is disposed once the new one replaces it.
            using (pnlProgress.BackgroundImage)
                pnlProgress.BackgroundImage = CreateFeedbackImage();
            pnlProgress.Invalidate();

            if (m_sdkdocs_progress > 5)
            {
                this.Text = string.Format("{0}% Completed...", m_sdkdocs_progress);
            }
        }

        private Bitmap CreateFeedbackImage()
        {
            SolidBrush brush;
            Graphics gfx;
            Bitmap img;

            switch (m_sdkdocs_progress)
            {
                case int n when n < 5:
                    img = SDKDownloader.My.Resources.Resources._01;

                    break;

                case int n when n < 10:
                    img = SDKDownloader.My.Resources.Resources._02;

                    break;

                case int n when n < 15:
                    img = SDKDownloader.My.Resources.Resources._03;

                    break;

                case int n when n < 20:
                    img = SDKDownloader.My.Resources.Resources._04;

                    break;

                case int n when n < 25:
                    img = SDKDownloader.My.Resources.Resources._05;

                    break;

                case int n when n < 30:
                    img = SDKDownloader.My.Resources.Resources._06;

                    break;

                case int n when n < 35:
                    img = SDKDownloader.My.Resources.Resources._07;

                    break;

                case int n when n < 40:
                    img = SDKDownloader.My.Resources.Resources._08;

                    break;

                case int n when n < 45:
                    img = SDKDownloader.My.Resources.Resources._09;

                    break;

                case int n when n < 50:
                    img = SDKDownloader.My.Resources.Resources._10;

                    break;

                case int n when n < 55:
                    img = SDKDownloader.My.Resources.Resources._11;

                    break;

                case int n when n < 60:
                    img = SDKDownloader.My.Resources.Resources._12;

                    break;

                case int n when n < 65:
                    img = SDKDownloader.My.Resources.Resources._13;

                    break;

                case int n when n < 70:
                    img = SDKDownloader.My.Resources.Resources._14;

                    break;

                case int n when n < 75:
                    img = SDKDownloader.My.Resources.Resources._15;

                    break;

                case int n when n < 80:
                    img = SDKDownloader.My.Resources.Resources._16;

                    break;

                case int n when n < 85:
                    img = SDKDownloader.My.Resources.Resources._17;

                    break;

                case int n when n < 90:
                    img = SDKDownloader.My.Resources.Resources._18;

                    break;

                case int n when n < 95:
                    img = SDKDownloader.My.Resources.Resources._19;

                    break;

                case int n when n < 98:
                    img = SDKDownloader.My.Resources.Resources._20;

                    break;

                default:
                    img = SDKDownloader.My.Resources.Resources._21;

                    break;
            }

            gfx = Graphics.FromImage(img);
            gfx.TextRenderingHint = System.Drawing.Text.TextRenderingHint.ClearTypeGridFit;
            brush = new SolidBrush(pnlProgress.ForeColor);
            gfx.DrawString(string.Format("{0:0.0} MB", m_sdkdocs_bytes / (1024.0 * 1024.0)), pnlProgress.Font, brush, 5, img.Height - 35);
            gfx.DrawString(string.Format("{0}% completed...", m_sdkdocs_progress), pnlProgress.Font, brush, 5, img.Height - 20);
            gfx.Flush();
            gfx.Dispose();
            brush.Dispose();

            return img;
        }

        private void WebClientProgressChanged(object sender, DownloadProgressChangedEventArgs e)
        {
            int pct = e.ProgressPercentage;
            pct = Math.Min(pct, 99);
            pct = Math.Max(pct, 1);
            m_sdkdocs_progress = pct;
            m_sdkdocs_bytes = e.BytesReceived;
        }

        [MethodImpl(MethodImplOptions.NoInlining | MethodImplOptions.NoOptimization)]
        private void WebClientDownloadCompleted(object sender, DownloadDataCompletedEventArgs e)
        {
            if (!e.Cancelled)
            {
                try
                {
                    File.WriteAllBytes(m_sdkdocs_target, e.Result);
                    Process.Start(m_sdkdocs_target);
                }
                catch (System.Exception ex)
                {
                    ProjectData.SetProjectError(ex);
                    // A failed download is told; a help file that cannot be opened is not.
                    if (e.Error != null)
                        MessageBox.Show("I'm afraid I could not download the Grasshopper SDK documentation: " + e.Error.Message, "Download problem", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
                    ProjectData.ClearProjectError();
                }
            }

            ProjectData.EndApp();
        }

        [MethodImpl(MethodImplOptions.NoInlining | MethodImplOptions.NoOptimization)]
        private void btnCancel_Click(object sender, System.EventArgs e)
        {
            m_client.CancelAsync();
            ProjectData.EndApp();
        }
    }
}
