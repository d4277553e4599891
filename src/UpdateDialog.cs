/*
 * Shows a fixed-size update prompt for one product kind, filled at Load from row 0 of a table in
 * the supplied DataSet: two decoded messages, a label suffix and a download location. After
 * filling the fields, the Load handler calls showScreenshotQuestion, which re-images the buttons
 * through ButtonResize, lays out the controls and only then makes gpxMain visible. btnYes
 * downloads, saves and starts the installer for the two supported kinds, then closes the dialog
 * with OK or Abort. All progress goes to subscribers through LogMessage and the onUpdateLog list.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Threading;
using System.Windows.Forms;

internal sealed class UpdateDialog : Form
{
    //------------------------
    // MARK: - [Ctor & Variables] -
    #region IConstructor && Variables
    //------------------------

    private AppPaths.ProductKind appType;
    /// <summary>
    /// Read only by the Load handler, which indexes Rows[0] of one named table; an empty table
    /// makes that indexer throw.
    /// </summary>
    private DataSet dsEnv;
    /// <summary>
    /// When this is empty, showScreenshotQuestion hides both toggles and txtMessage keeps
    /// strOtherMessage.
    /// </summary>
    private string strTextMessage = string.Empty;
    private System.ComponentModel.IContainer components;
    private System.Windows.Forms.Label lblMessage;
    private System.Windows.Forms.Button btnYes;
    private System.Windows.Forms.Button btnNo;
    private System.Windows.Forms.PictureBox pctFileInfo;
    private System.Windows.Forms.RadioButton rdoIVI;
    private System.Windows.Forms.RadioButton rdoIVV;
    private System.Windows.Forms.RadioButton rdoOther;
    private System.Windows.Forms.GroupBox gpxMain;
    private System.Windows.Forms.TextBox txtMessage;
    private System.Windows.Forms.Button btnUpdate;
    /// <summary>
    /// Shown first because rdoIVI starts checked. When this is empty but strTextMessage is not,
    /// strTextMessage is shown instead and the toggles are hidden.
    /// </summary>
    private string strOtherMessage = string.Empty;
    /// <summary>
    /// Load sets a looked-up default for the two supported kinds and replaces it with the row's
    /// value when that value is present. DownloadIVUpdateData uses a local of the same name instead
    /// of this field.
    /// </summary>
    private string strDownloadLocation = string.Empty;

    /// <summary>
    /// Constructor
    /// </summary>
    /// <param name="dsData">Setting data</param>
    /// <param name="appType">Product type</param>
    public UpdateDialog(DataSet dsData, AppPaths.ProductKind appType)
    {
        // Equal minimum and maximum sizes pin the form at 550 by 520. dsEnv is read only by the
        // Load handler, which runs when the form is shown, after the constructor returns.
        InitializeComponent();
        // form resize
        this.Size = new System.Drawing.Size(550, 520);
        this.MaximumSize = this.Size;
        this.MinimumSize = this.Size;
        this.appType = appType;
        this.dsEnv = dsData;
        LogMessage(StringLookup.GetString(-1377266322));
    }
    #endregion
    //------------------------
    // MARK: - [Methods] -
    #region .Methods

    private void ButtonResize()
    {
        // Gives each button and toggle the same 122 by 56 size and swaps its caption for a bitmap
        // on a flat style with no border. Style values are copied from btnYes, so a change there
        // carries to the rest.
        this.btnYes.Size = new System.Drawing.Size(122, 56);
        this.btnNo.Size = this.btnYes.Size;
        this.rdoIVV.Size = this.btnYes.Size;
        this.rdoIVI.Size = this.btnYes.Size;
        this.rdoIVI.Size = this.btnYes.Size;
        this.rdoIVV.Size = this.btnYes.Size;
        this.rdoOther.Size = this.btnYes.Size;
        this.btnUpdate.Size = this.btnYes.Size;
        //buttonの再設定
        this.btnYes.Image = ResourceStrings.GetBitmap008();
        this.btnYes.Text = string.Empty;
        this.btnYes.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
        this.btnYes.FlatAppearance.BorderSize = 0;
        this.btnNo.Image = ResourceStrings.GetBitmap003();
        this.btnNo.FlatStyle = this.btnYes.FlatStyle;
        this.btnNo.FlatAppearance.BorderSize = this.btnYes.FlatAppearance.BorderSize;
        this.btnNo.Text = string.Empty;

        this.btnUpdate.Image = ResourceStrings.GetBitmap004();
        this.btnUpdate.FlatStyle = this.btnYes.FlatStyle;
        this.btnUpdate.FlatAppearance.BorderSize = this.btnYes.FlatAppearance.BorderSize;
        this.btnUpdate.Text = string.Empty;

        //RadioButtonIVI
        this.rdoIVI.Image = ResourceStrings.GetBitmap005();
        this.rdoIVI.FlatStyle = this.btnYes.FlatStyle;
        this.rdoIVI.Text = string.Empty;
        this.rdoIVI.FlatAppearance.CheckedBackColor = SystemColors.Control;
        this.rdoIVI.FlatAppearance.BorderSize = this.btnYes.FlatAppearance.BorderSize;

        //RadioButtonIVV
        this.rdoIVV.Image = ResourceStrings.GetBitmap002();
        this.rdoIVV.FlatStyle = this.btnYes.FlatStyle;
        this.rdoIVV.FlatAppearance.BorderSize = this.btnYes.FlatAppearance.BorderSize;
        this.rdoIVV.Text = string.Empty;
        this.rdoIVV.FlatAppearance.CheckedBackColor = SystemColors.Control;

        //RadioButtonOther
        this.rdoOther.Image = ResourceStrings.GetBitmap007();
        this.rdoOther.FlatStyle = this.btnYes.FlatStyle;
        this.rdoOther.FlatAppearance.BorderSize = this.btnYes.FlatAppearance.BorderSize;
        this.rdoOther.Text = string.Empty;
    }

    /// <summary>
    /// Runs once from the Load handler, after both messages are read, because toggle visibility and
    /// the text in txtMessage depend on them.
    /// </summary>
    private void showScreenshotQuestion()
    {
        // form resize
        this.Size = new System.Drawing.Size(550, 520);
        this.MaximumSize = this.Size;
        this.MinimumSize = this.Size;
        //Button resize
        ButtonResize();
        // gpxMain spans the client width less 5 pixels on each side and leaves a strip below it of
        // button height plus 20.
        this.gpxMain.Size = new System.Drawing.Size(this.ClientSize.Width - 10, this.ClientSize.Height - 20 - this.btnYes.Height);
        this.gpxMain.Location = new System.Drawing.Point(5, 0);

        // Centres the button row in the gap between gpxMain's bottom and the form's outer Height.
        // For example, bottom 414, Height 520 and a 56-high button give 414 + 53 - 28 = 439.
        int intBtnPosHeight = gpxMain.Bottom + (this.Height - gpxMain.Bottom) / 2 - this.btnYes.Height / 2;
        this.btnYes.Location = new System.Drawing.Point(gpxMain.Right - this.btnYes.Width, intBtnPosHeight);
        this.btnNo.Location = new System.Drawing.Point(gpxMain.Left, intBtnPosHeight);
        this.btnUpdate.Location = new System.Drawing.Point(setLabelCenterLocation(this.btnUpdate.Width), intBtnPosHeight);


        this.lblMessage.Location = new System.Drawing.Point(setLabelCenterLocation(this.lblMessage.Width), 20);

        // Both toggles stay visible only when both messages are non-empty. If only strOtherMessage
        // is empty, txtMessage switches to strTextMessage.
        if (string.IsNullOrEmpty(strTextMessage))
        {
            this.rdoIVV.Visible = false;
            this.rdoIVI.Visible = false;
        }
        else
        {
            if (string.IsNullOrEmpty(strOtherMessage))
            {
                this.txtMessage.Text = strTextMessage;
                this.rdoIVV.Visible = false;
                this.rdoIVI.Visible = false;
            }
        }
        pctFileInfo.Size = new Size(330, 220);
        pctFileInfo.Location = new System.Drawing.Point(5, lblMessage.Bottom + 10);
        // Centres the toggles in the space to the right of the picture. For example, a 530-wide
        // gpxMain, picture Right 335 and a 122-wide toggle give 335 + 97 - 61 = 371.
        rdoIVI.Location = new System.Drawing.Point(pctFileInfo.Right + (gpxMain.Width - pctFileInfo.Right) / 2 - rdoIVI.Width / 2, pctFileInfo.Top);
        rdoIVV.Location = new System.Drawing.Point(rdoIVI.Location.X, rdoIVI.Bottom + 10);
        txtMessage.Location = new System.Drawing.Point(5, pctFileInfo.Bottom + 10);
        // txtMessage fills the height left below the picture, and rdoOther's bottom lines up with
        // the picture's bottom.
        this.txtMessage.Size = new System.Drawing.Size(gpxMain.Width - 10, gpxMain.Height - pctFileInfo.Bottom - 20);
        rdoOther.Location = new System.Drawing.Point(rdoIVI.Left, pctFileInfo.Bottom - rdoOther.Height);

        gpxMain.Visible = true;

    }



    /// <summary>
    /// Wired to btnYes. The finally block always restores the busy state and sets DialogResult,
    /// which ends ShowDialog: OK only when the download returned true, and Abort on failure, on an
    /// exception, or for an unsupported kind, where blnRet stays false.
    /// </summary>
    private void OnButtonUpdateClick(object Sender, EventArgs e)
    {
        bool blnRet = false;
        LogMessage(StringLookup.GetString(-1377269119));

        using (BusyIndicator busy = new BusyIndicator())
        {
            try
            {
                busy.SetBusy(this, true);
                switch (appType)
                {
                    case AppPaths.ProductKind.RFETOUCH_SOFTWARE:
                        blnRet = DownloadIVUpdateData(StringLookup.GetString(-1377269037), StringLookup.GetString(-1377268997));
                        // log of user flow
                        AppLog.LogUserFlow(DeviceCommand.UPDATE_SW, string.Empty);
                        break;
                    case AppPaths.ProductKind.RFEWIN_SOFTWARE:
                        blnRet = DownloadIVUpdateData(StringLookup.GetString(-1377268966), StringLookup.GetString(-1377268933));
                        // log of user flow
                        AppLog.LogUserFlow(DeviceCommand.UPDATE_SW, string.Empty);
                        break;
                    default:
                        // none
                        LogMessage(StringLookup.GetString(-1377268911));
                        break;
                }
                LogMessage(StringLookup.GetString(-1377269188) + appType.ToString() + StringLookup.GetString(-1377268885));
            }
            catch (Exception ex)
            {
                LogMessage(StringLookup.GetString(-1377279292) + appType.ToString() + StringLookup.GetString(-1377268862) + ex.ToString());
            }
            finally
            {
                busy.Restore();
                this.DialogResult = ((blnRet == true) ? DialogResult.OK : DialogResult.Abort);
            }
        }
    }
    /// <summary>
    /// Returns true only if data arrived, SaveFile succeeded and Process.Start did not throw. Every
    /// failure is logged, and all failures except a cancelled Win32 launch also show a message box.
    /// </summary>
    private bool DownloadIVUpdateData(string strURL, string strFileName)
    {
        bool blnRet = true;
        try
        {
            string strErrorMessage = string.Empty;
            // Uses the folder named by an environment variable, or the temp folder when the
            // variable is unset.
            string strDownloadLocation = Path.Combine(Environment.GetEnvironmentVariable(StringLookup.GetString(-1377281372)) ?? Path.GetTempPath(), strFileName);
            if (AppPaths.NeedsUrlRewrite())
            {
                strURL = strURL.Replace(StringLookup.GetString(-1377268802), StringLookup.GetString(-1377268827));
            }
            byte[] byFileData;
            string strErrorMsg = string.Empty;
            byFileData = AppPaths.DownloadData(StringLookup.GetString(-1377268784) + strURL, out strErrorMsg, StringLookup.GetString(-1377268741) + strURL, false);
            // Download errors collect here, but SaveFile's out parameter replaces this text
            // whenever data was received.
            if (!string.IsNullOrEmpty(strErrorMsg))
            {
                strErrorMessage += strErrorMsg + Environment.NewLine;
            }
            // A null or zero-length result counts as a failure, so no empty file is saved or
            // started.
            if ((null != byFileData) && (0 != byFileData.Length))
            {
                LogMessage(StringLookup.GetString(-1377269732) + strURL);
                blnRet = AppPaths.SaveFile(Path.GetFileName(strURL), byFileData, strDownloadLocation, out strErrorMessage, false);
                if (blnRet)
                {
                    LogMessage(StringLookup.GetString(-1377269724) + appType.ToString() + StringLookup.GetString(-1377269665) + strDownloadLocation);
                }
            }
            else
            {
                blnRet = false;
                LogMessage(StringLookup.GetString(-1377269647) + appType.ToString() + StringLookup.GetString(-1377269630));
            }
            if (!string.IsNullOrEmpty(strErrorMessage))
            {
                LogMessage(strErrorMessage);
            }

            #region Process.Start
            if (blnRet)
            {
                Process.Start(new System.Diagnostics.ProcessStartInfo(strDownloadLocation));

                LogMessage(StringLookup.GetString(-1377269574) + appType.ToString() + StringLookup.GetString(-1377269544));
            }
            else
            {
                AppPaths.ShowMessage(
                    // メッセージ
                    StringLookup.GetString(-1377269513),
                    this,
                    AppPaths.MessageFlags.ApplicationModal,
                    // タイトル
                    StringLookup.GetString(-1377276242),
                    MessageBoxButtons.OK,
                    MessageBoxIcon.None,
                    false,
                    MessageBoxDefaultButton.Button2
                );
            }
            #endregion
        }
        catch (System.ComponentModel.Win32Exception e)
        {
            blnRet = false;
            // ERROR_CANCELLED: the user declined the elevation prompt, so it is only logged.
            if (e.NativeErrorCode == 1223)
            {
                LogMessage(StringLookup.GetString(-1377269480) + e.ToString());
            }
            else
            {
                LogMessage(StringLookup.GetString(-1377269491) + strURL + StringLookup.GetString(-1377278306) + e.ToString());
                AppPaths.ShowMessage(
                    // メッセージ
                    StringLookup.GetString(-1377269413) + e.Message,
                    this,
                    AppPaths.MessageFlags.ApplicationModal,
                    // タイトル
                    StringLookup.GetString(-1377276242),
                    MessageBoxButtons.OK,
                    MessageBoxIcon.None,
                    false,
                    MessageBoxDefaultButton.Button2
                );
            }
        }
        catch (Exception e)
        {
            blnRet = false;
            LogMessage(StringLookup.GetString(-1377269491) + strURL + StringLookup.GetString(-1377278306) + e.ToString());
            AppPaths.ShowMessage(
                // メッセージ
                StringLookup.GetString(-1377269413) + e.Message,
                this,
                AppPaths.MessageFlags.ApplicationModal,
                // タイトル
                StringLookup.GetString(-1377276242),
                MessageBoxButtons.OK,
                MessageBoxIcon.None,
                false,
                MessageBoxDefaultButton.Button2
            );
        }


        return blnRet;
    }

    /// <summary>
    /// Opens the preview in a modal viewer owned by this form only while pctFileInfo holds an
    /// image; using disposes the viewer afterwards.
    /// </summary>
    private void OnImageClick(object sender, EventArgs e)
    {
        if (null != this.pctFileInfo.Image)
        {
            using (ImageViewerDialog displayForm = new ImageViewerDialog(this.pctFileInfo.Image))
            {
                displayForm.ShowDialog(this);
            }
        }
    }

    /// <summary>
    /// Wired to the Click of both rdoIVI and rdoIVV. With rdoIVI checked, txtMessage shows
    /// strOtherMessage, otherwise strTextMessage, and the bitmap pair swaps to mark the selection.
    /// </summary>
    private void radioButton_CheckedChanged(object sender, EventArgs e)
    {
        if (rdoIVI.Checked)
        {
            txtMessage.Text = strOtherMessage;
            this.rdoIVI.Image = ResourceStrings.GetBitmap005();
            this.rdoIVV.Image = ResourceStrings.GetBitmap002();
        }
        else
        {
            txtMessage.Text = strTextMessage;
            this.rdoIVI.Image = ResourceStrings.GetBitmap006();
            this.rdoIVV.Image = ResourceStrings.GetBitmap001();
        }
    }

    /// <summary>
    /// Left offset that centres a control of the given width within gpxMain's width; for example,
    /// 530 and 122 give 204.
    /// </summary>
    private int setLabelCenterLocation(int intControlWidth)
    {
        return (gpxMain.Width - intControlWidth) / 2;
    }
    #endregion

    //------------------------
    // MARK: - [Events] -
    #region EventRaisers
    //------------------------
    public void AddStatusHandler(EventHandler handler)
    {
        // Uses a compare-and-swap loop: the combined list is published only if onUpdateLog still
        // holds the value read, otherwise the loop retries, so concurrent adds and removes are not
        // lost.
        EventHandler updateLog = onUpdateLog;

        EventHandler prevHandler;
        do
        {
            prevHandler = updateLog;
            EventHandler newHandler = (EventHandler)Delegate.Combine(prevHandler, handler);

            updateLog = System.Threading.Interlocked.CompareExchange<EventHandler>(ref onUpdateLog, newHandler, prevHandler);
        }
        while (updateLog != prevHandler);
    }

    public void RemoveStatusHandler(EventHandler handler)
    {
        EventHandler updateLog = onUpdateLog;

        EventHandler prevHandler;
        do
        {
            prevHandler = updateLog;
            // Removing a handler that is not subscribed leaves the list unchanged, and removing
            // the last one sets onUpdateLog to null.
            EventHandler newHandler = (EventHandler)Delegate.Remove(prevHandler, handler);
            updateLog = System.Threading.Interlocked.CompareExchange<EventHandler>(ref onUpdateLog, newHandler, prevHandler);
        }
        while (updateLog != prevHandler);
    }
    private void OnUpdateLog(ValueEventArgs<string> e)
    {
        // With no subscribers, the message is dropped.
        if (null != onUpdateLog)
        {
            onUpdateLog(this, e);
        }
    }
    protected void LogMessage(string s)
    {
        OnUpdateLog(new ValueEventArgs<string>(s));
    }

    /// <summary>
    /// Wired to btnUpdate's Click. It shows a notice and sets no DialogResult.
    /// </summary>
    private void OnNoButtonClick(object sender, EventArgs e)
    {
        AppPaths.ShowNotice(
            // メッセージ
            StringLookup.GetString(-1377269405),
            this,
            // タイトル
            StringLookup.GetString(-1377269329),
            true
        );
    }

    /// <summary>
    /// Shows a notice ending in strDownloadLocation as filled by the Load handler.
    /// </summary>
    private void rdoOther_Click(object sender, EventArgs e)
    {
        AppPaths.ShowNotice(
            // メッセージ
            StringLookup.GetString(-1377282029) + strDownloadLocation,
            this,
            // タイトル
            StringLookup.GetString(-1377269329),
            false
        );
    }

    #endregion

    #region Dispose
    protected override void Dispose(bool disposing)
    {
        if (disposing && (components != null))
        {
            components.Dispose();
        }
        base.Dispose(disposing);
    }
    #endregion

    #region Windows Form Designer generated code



    /// <summary>
    /// Many sizes and positions set here are replaced by showScreenshotQuestion at Load. btnNo
    /// carries DialogResult.Cancel and is the CancelButton, so it and Esc close the dialog with
    /// Cancel, while ControlBox is off.
    /// </summary>
    private void InitializeComponent()
    {
        System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UpdateDialog));
        lblMessage = new System.Windows.Forms.Label();
        btnYes = new System.Windows.Forms.Button();
        btnNo = new System.Windows.Forms.Button();
        pctFileInfo = new System.Windows.Forms.PictureBox();
        rdoIVI = new System.Windows.Forms.RadioButton();
        rdoIVV = new System.Windows.Forms.RadioButton();
        rdoOther = new System.Windows.Forms.RadioButton();
        gpxMain = new System.Windows.Forms.GroupBox();
        txtMessage = new System.Windows.Forms.TextBox();
        btnUpdate = new System.Windows.Forms.Button();
        ((System.ComponentModel.ISupportInitialize)pctFileInfo).BeginInit();
        gpxMain.SuspendLayout();
        SuspendLayout();
        // 
        // lblMessage
        // 
        lblMessage.AutoSize = true;
        lblMessage.Font = new System.Drawing.Font(StringLookup.GetString(-1377276823), 11.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
        lblMessage.ForeColor = System.Drawing.Color.Blue;
        lblMessage.Location = new System.Drawing.Point(25, 16);
        lblMessage.Name = StringLookup.GetString(-1377269300);
        lblMessage.Size = new System.Drawing.Size(187, 36);
        lblMessage.TabIndex = 0;
        lblMessage.Text = StringLookup.GetString(-1377269273);
        lblMessage.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
        // 
        // btnYes
        // 
        btnYes.AutoSize = true;
        btnYes.Font = new System.Drawing.Font(StringLookup.GetString(-1377276823), 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
        btnYes.Location = new System.Drawing.Point(348, 444);
        btnYes.Name = StringLookup.GetString(-1377268162);
        btnYes.Size = new System.Drawing.Size(135, 44);
        btnYes.TabIndex = 1;
        btnYes.Text = StringLookup.GetString(-1377268179);
        btnYes.UseVisualStyleBackColor = true;
        btnYes.Click += new System.EventHandler(OnButtonUpdateClick);
        // 
        // btnNo
        // 
        btnNo.AutoSize = true;
        btnNo.DialogResult = System.Windows.Forms.DialogResult.Cancel;
        btnNo.Font = new System.Drawing.Font(StringLookup.GetString(-1377276823), 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
        btnNo.Location = new System.Drawing.Point(32, 444);
        btnNo.Name = StringLookup.GetString(-1377259948);
        btnNo.Size = new System.Drawing.Size(135, 44);
        btnNo.TabIndex = 2;
        btnNo.Text = StringLookup.GetString(-1377263289);
        btnNo.UseVisualStyleBackColor = true;
        // 
        // pctFileInfo
        // 
        pctFileInfo.Location = new System.Drawing.Point(17, 64);
        pctFileInfo.Name = StringLookup.GetString(-1377268132);
        pctFileInfo.Size = new System.Drawing.Size(152, 86);
        pctFileInfo.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
        pctFileInfo.TabIndex = 10;
        pctFileInfo.TabStop = false;
        pctFileInfo.Click += new System.EventHandler(OnImageClick);
        // 
        // rdoIVI
        // 
        rdoIVI.Appearance = System.Windows.Forms.Appearance.Button;
        rdoIVI.AutoSize = true;
        rdoIVI.Checked = true;
        rdoIVI.Font = new System.Drawing.Font(StringLookup.GetString(-1377276823), 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
        rdoIVI.Location = new System.Drawing.Point(278, 64);
        rdoIVI.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
        rdoIVI.Name = StringLookup.GetString(-1377282729);
        rdoIVI.Size = new System.Drawing.Size(135, 33);
        rdoIVI.TabIndex = 119;
        rdoIVI.TabStop = true;
        rdoIVI.Text = StringLookup.GetString(-1377268110);
        rdoIVI.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
        rdoIVI.UseVisualStyleBackColor = false;
        rdoIVI.Click += new System.EventHandler(radioButton_CheckedChanged);
        // 
        // rdoIVV
        // 
        rdoIVV.Appearance = System.Windows.Forms.Appearance.Button;
        rdoIVV.AutoSize = true;
        rdoIVV.Font = new System.Drawing.Font(StringLookup.GetString(-1377276823), 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
        rdoIVV.Location = new System.Drawing.Point(278, 105);
        rdoIVV.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
        rdoIVV.Name = StringLookup.GetString(-1377282755);
        rdoIVV.Size = new System.Drawing.Size(100, 33);
        rdoIVV.TabIndex = 120;
        rdoIVV.Text = StringLookup.GetString(-1377268114);
        rdoIVV.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
        rdoIVV.UseVisualStyleBackColor = false;
        rdoIVV.Click += new System.EventHandler(radioButton_CheckedChanged);
        // 
        // rdoOther
        // 
        rdoOther.Appearance = System.Windows.Forms.Appearance.Button;
        rdoOther.AutoSize = true;
        rdoOther.Font = new System.Drawing.Font(StringLookup.GetString(-1377276823), 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
        rdoOther.Location = new System.Drawing.Point(278, 146);
        rdoOther.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
        rdoOther.Name = StringLookup.GetString(-1377282213);
        rdoOther.Size = new System.Drawing.Size(137, 33);
        rdoOther.TabIndex = 121;
        rdoOther.Text = StringLookup.GetString(-1377268065);
        rdoOther.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
        rdoOther.UseVisualStyleBackColor = false;
        rdoOther.Click += new System.EventHandler(rdoOther_Click);
        // 
        // gpxMain
        // 
        gpxMain.Controls.Add(txtMessage);
        gpxMain.Controls.Add(rdoOther);
        gpxMain.Controls.Add(lblMessage);
        gpxMain.Controls.Add(rdoIVV);
        gpxMain.Controls.Add(pctFileInfo);
        gpxMain.Controls.Add(rdoIVI);
        gpxMain.Location = new System.Drawing.Point(43, 30);
        gpxMain.Name = StringLookup.GetString(-1377282829);
        gpxMain.Size = new System.Drawing.Size(460, 398);
        gpxMain.TabIndex = 122;
        gpxMain.TabStop = false;
        gpxMain.Visible = false;
        // 
        // txtMessage
        // 
        txtMessage.BackColor = System.Drawing.Color.White;
        txtMessage.Font = new System.Drawing.Font(StringLookup.GetString(-1377268088), 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
        txtMessage.Location = new System.Drawing.Point(29, 218);
        txtMessage.Multiline = true;
        txtMessage.Name = StringLookup.GetString(-1377282813);
        txtMessage.ReadOnly = true;
        txtMessage.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
        txtMessage.Size = new System.Drawing.Size(411, 158);
        txtMessage.TabIndex = 124;
        // 
        // btnUpdate
        // 
        btnUpdate.AutoSize = true;
        btnUpdate.Font = new System.Drawing.Font(StringLookup.GetString(-1377276823), 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
        btnUpdate.Location = new System.Drawing.Point(187, 444);
        btnUpdate.Name = StringLookup.GetString(-1377285412);
        btnUpdate.Size = new System.Drawing.Size(135, 44);
        btnUpdate.TabIndex = 123;
        btnUpdate.Text = StringLookup.GetString(-1377259600);
        btnUpdate.UseVisualStyleBackColor = true;
        btnUpdate.Click += new System.EventHandler(OnNoButtonClick);
        // 
        // UpdateDialog
        // 
        AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
        AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        CancelButton = this.btnNo;
        ClientSize = new System.Drawing.Size(547, 494);
        ControlBox = false;
        Controls.Add(btnUpdate);
        Controls.Add(gpxMain);
        Controls.Add(btnNo);
        Controls.Add(btnYes);
        FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
        Icon = ((System.Drawing.Icon)(resources.GetObject(StringLookup.GetString(-1377259612))));
        MaximizeBox = false;
        MinimizeBox = false;
        Name = StringLookup.GetString(-1377268037);
        ShowIcon = false;
        StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
        Load += new System.EventHandler((Sender, e) =>
        {
            DataRow row = dsEnv.Tables[StringLookup.GetString(-1377281201)].Rows[0];

            if (DBNull.Value != row[StringLookup.GetString(-1377281154)] && !string.IsNullOrEmpty((string)row[StringLookup.GetString(-1377281154)]))
            {
                strTextMessage = AppPaths.DecodeMessage((string)row[StringLookup.GetString(-1377281154)]);
            }
            else
            {
                LogMessage(StringLookup.GetString(-1377281169));
            }
            if (DBNull.Value != row[StringLookup.GetString(-1377281101)] && !string.IsNullOrEmpty((string)row[StringLookup.GetString(-1377281101)]))
            {
                strOtherMessage = AppPaths.DecodeMessage((string)row[StringLookup.GetString(-1377281101)]);
            }
            else
            {
                LogMessage(StringLookup.GetString(-1377281106));
            }

            switch (appType)
            {
                case AppPaths.ProductKind.RFETOUCH_SOFTWARE:
                case AppPaths.ProductKind.RFEWIN_SOFTWARE:
                    lblMessage.Text = StringLookup.GetString(-1377266301) + Environment.NewLine +
                                      StringLookup.GetString(-1377266265);
                    strDownloadLocation = StringLookup.GetString(-1377266239);

                    break;
                default:
                    lblMessage.Text = string.Empty;
                    LogMessage(StringLookup.GetString(-1377266207));
                    break;
            }
            lblMessage.Text += row[StringLookup.GetString(-1377281040)].ToString();

            LogMessage(StringLookup.GetString(-1377269188) + lblMessage.Text);

            // start set file information
            txtMessage.Text = strOtherMessage;
            if (DBNull.Value != row[StringLookup.GetString(-1377269164)] && !string.IsNullOrEmpty((string)row[StringLookup.GetString(-1377269164)]))
            {
                strDownloadLocation = (string)row[StringLookup.GetString(-1377269164)];
            }
            else
            {
                LogMessage(StringLookup.GetString(-1377269180));
            }
            pctFileInfo.Image = AppPaths.Assets.UpdatePreview;

            showScreenshotQuestion();
            // end set file information
        });
        ((System.ComponentModel.ISupportInitialize)pctFileInfo).EndInit();
        gpxMain.ResumeLayout(false);
        gpxMain.PerformLayout();
        ResumeLayout(false);
        PerformLayout();
    }
    /// <summary>
    /// Backing list for the status handlers. It is null with no subscribers and changes only
    /// through the compare-and-swap loops.
    /// </summary>
    private EventHandler onUpdateLog;
    #endregion
}
