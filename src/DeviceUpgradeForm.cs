/// <summary>
/// Runs one fixed-size form as a wizard in which each WizardStep has its own GroupBox page.
/// HidePages hides every page, and the Show* methods reveal one and call SetStep, which also
/// retitles the window. GoNext is the single dispatcher: the Next button calls it, and OnFormLoad
/// calls it once at the end. It picks the next page from currentStep together with startMode,
/// bootloaderMode and the marker strings kept in nextButton.Tag and backButton.Tag. Device traffic
/// goes through the shared analyzer and the static FirmwareUpdater, whose progress events and a 50
/// ms polling timer drive the upgrade pages. All log text funnels through Log to handlers added
/// with AddLogListener.
/// </summary>
internal sealed class DeviceUpgradeForm : System.Windows.Forms.Form {
	/// <summary>
	/// Pages of the wizard. GoNext, OnHelpClick, GetStepTitle and ConfirmClose all switch on
	/// currentStep. UNKNOWN is the starting value, and GoNext's default branch turns it into the
	/// welcome page. DEVICE_LICENSE_PROGRESS marks the license page while it waits for a key, so
	/// the next Next click submits the key instead of rebuilding the page.
	/// </summary>
	private enum WizardStep {
		UNKNOWN,
		WELCOME,
		DEVICE_CONNECTION,
		DEVICE_INFO,
		UPGRADE_INFO,
		UPGRADE_PROGRESS,
		UPGRADE_RESULTS,
		UPGRADE_OFFLINE,
		MANUAL_BOOTLOADER,
		DEVICE_LICENSE,
		DEVICE_LICENSE_PROGRESS
	}

	/// <summary>
	/// Edition chosen by DetectEdition. It selects the progress picture, page titles and the key
	/// passed to AppPaths.LoadCatalogue. UNKNOWN reaches default branches that log it and, for the progress
	/// picture, fall back to the standard fast image.
	/// </summary>
	private enum ProductEdition {
		UNKNOWN,
		SA_STANDARD,
		SA_PLUS,
		SA_AUDIOPRO,
		GENERATOR
	}

	/// <summary>
	/// How the wizard is entered, set through SetStartMode before the form loads. ShowDeviceInfo
	/// resets it to STANDARD, so every later check of startMode sees STANDARD once the device page
	/// has been reached.
	/// </summary>
	public enum StartMode {
		STANDARD,
		LICENSE,
		MANUAL,
		OFFLINE
	}

	/// <summary>
	/// Device link shared with FirmwareUpdater through SetDevice. The constructor creates it in
	/// standalone use; in embedded use the caller supplies it. ReleaseResources disposes it, and
	/// only the standalone close path and a failed TryInitialize call that.
	/// </summary>
	private Analyzer analyzer;

	private StartMode startMode;

	internal BusyIndicator busyIndicator;

	/// <summary>
	/// Written only through SetStep, so the window title always matches the page.
	/// </summary>
	private WizardStep currentStep;

	/// <summary>
	/// Receives OnLogEvent as a listener in standalone use. SetSecureStore replaces the instance
	/// without moving that listener to the new one.
	/// </summary>
	private DiagnosticReporter reporter = new DiagnosticReporter(string.Empty);

	/// <summary>
	/// Serial speed for the next connect. ApplySpeedSelection switches it between 500000 and 2400,
	/// and several picture choices compare it against 500000.
	/// </summary>
	private int baudRate = 500000;

	private string portName = string.Empty;

	/// <summary>
	/// Extra text appended to the close confirmation. StartUpgrade fills it, and the timer clears
	/// it once FirmwareUpdater reports a completed upgrade.
	/// </summary>
	private string closeWarning = string.Empty;

	/// <summary>
	/// Release notes read from the firmware data row by LoadUpgradeInfo. OnNotesRadioClick switches
	/// notesTextBox between this text and latestNotes.
	/// </summary>
	private string fullNotes = string.Empty;

	private string latestNotes = string.Empty;

	/// <summary>
	/// Serial number with leading zeros removed, so "000123" becomes "123". It is shown on the
	/// results page and in the upgrade confirmation.
	/// </summary>
	private string deviceSerial = string.Empty;

	/// <summary>
	/// Version read from the first firmware data row. It appears with leading zeros trimmed in the
	/// upgrade title and untrimmed in the confirmation text.
	/// </summary>
	private string availableVersion = string.Empty;

	/// <summary>
	/// Holds no tables in standalone use, so HasNoFirmwareData lets ValidateDevice fill it through
	/// AppPaths.LoadCatalogue. In embedded use the constructor replaces it with the caller's set.
	/// </summary>
	private System.Data.DataSet firmwareData = new System.Data.DataSet(StringLookup.GetString(-1377276716));

	/// <summary>
	/// Set by the timer once the upgrade finishes. From then on each tick only polls the analyzer
	/// and skips every other branch.
	/// </summary>
	private bool pollAfterFinish;

	/// <summary>
	/// Asks OnProgressChanged to swap the picture panel for the progress panel on the next progress
	/// event. It is cleared after that one swap.
	/// </summary>
	private bool showProgressPending;

	private string spareText = string.Empty;

	/// <summary>
	/// True while the device is handled through its bootloader. The MANUAL start mode, the prompts
	/// in ShowDeviceInfo and TryConnect set it, and the timer clears it once FirmwareUpdater holds
	/// a verified image. While true, the connect loops skip model polling and OnProgressChanged
	/// ignores events.
	/// </summary>
	private bool bootloaderMode;

	/// <summary>
	/// Drives OnTimerTick every 50 ms. It is started for the manual bootloader page and the
	/// upgrade, and stopped on the license page, during the mode dialog and on close.
	/// </summary>
	private System.Windows.Forms.Timer pollTimer = new System.Windows.Forms.Timer();

	/// <summary>
	/// Gates the timer's polling call. It is false while a progress event is handled with a
	/// verified image, and while the close confirmation is open.
	/// </summary>
	private bool canPoll = true;

	/// <summary>
	/// File picked on the offline page. A non-empty value makes ValidateDevice check it with
	/// AppPaths.LoadOfflineFile when NeedsOfflineFile() holds.
	/// </summary>
	private string offlineFilePath = string.Empty;

	/// <summary>
	/// True when a caller passed a device. The wizard then starts past the welcome pages and adds
	/// no log listeners of its own. On close it sets DialogResult instead of releasing resources.
	/// </summary>
	private bool embedded;

	private ProductEdition edition;

	/// <summary>
	/// Makes ValidateDevice run once. GoNext's license branch and the offline branch inside
	/// ValidateDevice reset it so the checks run again.
	/// </summary>
	private bool validated;

	/// <summary>
	/// Re-entry guard for OnTimerTick. A nested message loop, such as Application.DoEvents in
	/// OnProgressChanged or a modal message box, can deliver a tick while another tick is still
	/// running.
	/// </summary>
	private bool inTick;

	/// <summary>
	/// Makes the slow-speed warning appear only the first time the slow option is applied.
	/// </summary>
	private bool firstSlowWarning = true;

	/// <summary>
	/// Copy of analyzerRadio.Checked. DetectEdition reads it in bootloader mode, and
	/// ConfirmDeviceMode passes it to its dialog.
	/// </summary>
	private bool isAnalyzerSelected = true;

	/// <summary>
	/// False asks the timer to rescan ports on the manual bootloader page. The timer sets it true,
	/// which also enables Next, once the expected port appears.
	/// </summary>
	private bool portReady = true;

	/// <summary>
	/// Set once a bootloader device has been matched, and confirmed by the user where needed, so
	/// the timer validates it only once.
	/// </summary>
	private bool modeConfirmed;

	/// <summary>
	/// Counts the first five rescans: ScanPorts receives true for those and false afterwards.
	/// </summary>
	private int scanCount;

	/// <summary>
	/// Makes CheckOnline run once even if it is reached again.
	/// </summary>
	private bool shownHandled;

	private string machineId = string.Empty;

	/// <summary>
	/// Log file that TryInitialize and the standalone close path queue for upload.
	/// </summary>
	private string logFilePath = string.Empty;

	/// <summary>
	/// Handlers that receive every Log message. AddLogListener and RemoveLogListener update it with
	/// a compare-and-swap loop.
	/// </summary>
	private System.EventHandler logListeners;

	private System.ComponentModel.IContainer components;

	/// <summary>
	/// Its Tag holds a marker string when Next should open the license page. GoNext and
	/// ConfirmClose compare the Tag against the same lookup string.
	/// </summary>
	private System.Windows.Forms.Button nextButton;

	private System.Windows.Forms.GroupBox deviceInfoGroup;

	private System.Windows.Forms.Label replyLabel;

	private System.Windows.Forms.Label modelLabel;

	private System.Windows.Forms.Label mainboardLabel;

	private System.Windows.Forms.Label statusLabel;

	private System.Windows.Forms.Label versionLabel;

	private System.Windows.Forms.Label expansionDetailLabel;

	private System.Windows.Forms.Label deviceNameLabel;

	private System.Windows.Forms.Label expansionLabel;

	private System.Windows.Forms.Label deviceTitleLabel;

	private System.Windows.Forms.GroupBox progressGroup;

	private System.Windows.Forms.Label progressStatusLabel;

	private System.Windows.Forms.GroupBox upgradeInfoGroup;

	private System.Windows.Forms.Label upgradeTitleLabel;

	private System.Windows.Forms.PictureBox firmwarePicture;

	private System.Windows.Forms.Label connectionTitleLabel;

	private System.Windows.Forms.Label portLabel;

	private System.Windows.Forms.Label baudLabel;

	private System.Windows.Forms.PictureBox connectionPicture;

	private System.Windows.Forms.GroupBox connectionGroup;

	private System.Windows.Forms.Button rescanButton;

	/// <summary>
	/// Its Tag holds a marker that LoadUpgradeInfo sets when Back should return from the notes page
	/// to the device page instead of closing.
	/// </summary>
	private System.Windows.Forms.Button backButton;

	private System.Windows.Forms.RadioButton fullNotesRadio;

	private System.Windows.Forms.RadioButton latestNotesRadio;

	private System.Windows.Forms.TextBox notesTextBox;

	private System.Windows.Forms.TextBox progressLogTextBox;

	private System.Windows.Forms.Button helpButton;

	private System.Windows.Forms.Label welcomeLabel;

	private System.Windows.Forms.Label welcomeLinkLabel;

	private System.Windows.Forms.GroupBox welcomeGroup;

	private System.Windows.Forms.RadioButton slowSpeedRadio;

	private System.Windows.Forms.RadioButton fastSpeedRadio;

	private System.Windows.Forms.Button selectPortButton;

	private System.Windows.Forms.ProgressBar progressBar;

	private System.Windows.Forms.Button downloadButton;

	private System.Windows.Forms.Button downloadNotesButton;

	private System.Windows.Forms.GroupBox offlineGroup;

	private System.Windows.Forms.TextBox offlineFileTextBox;

	private System.Windows.Forms.LinkLabel offlineLinkLabel;

	private System.Windows.Forms.Label offlineTitleLabel;

	private System.Windows.Forms.Button browseButton;

	private System.Windows.Forms.Label progressHintLabel;

	private System.Windows.Forms.Panel progressImagePanel;

	private System.Windows.Forms.PictureBox progressPicture;

	private System.Windows.Forms.Panel progressPanel;

	private System.Windows.Forms.Label progressWarningLabel;

	private System.Windows.Forms.Label noPortLabel;

	private System.Windows.Forms.GroupBox bootloaderGroup;

	private System.Windows.Forms.RadioButton generatorRadio;

	private System.Windows.Forms.RadioButton analyzerRadio;

	private System.Windows.Forms.PictureBox bootloaderPicture;

	private System.Windows.Forms.Label bootloaderTitleLabel;

	private System.Windows.Forms.Label bootloaderHintLabel;

	private System.Windows.Forms.PictureBox welcomePicture;

	private System.Windows.Forms.GroupBox licenseGroup;

	private System.Windows.Forms.TextBox licenseKeyTextBox;

	private System.Windows.Forms.TextBox emailTextBox;

	private System.Windows.Forms.Label emailLabel;

	private System.Windows.Forms.Label licenseKeyLabel;

	private System.Windows.Forms.Label licenseTitleLabel;

	private System.Windows.Forms.ToolTip toolTip;

	private System.Windows.Forms.Button purchaseButton;

	private System.Windows.Forms.Label machineCodeTitleLabel;

	private System.Windows.Forms.Label machineCodeLabel;

	private System.Windows.Forms.TextBox machineCodeTextBox;

	private System.Windows.Forms.Label optionsLabel;

	private System.Windows.Forms.Label offlineHintLabel;

	/// <summary>
	/// Builds the form in one of two modes. With no device it creates its own analyzer and routes
	/// reporter and analyzer notices into OnLogEvent. With a device it reuses the caller's analyzer
	/// and data and starts at DEVICE_INFO. In both modes FirmwareUpdater, called through static
	/// members, gets this form's progress handler and the analyzer before any page can start an
	/// upgrade.
	/// </summary>
	public DeviceUpgradeForm(string logFilePath, Analyzer device = null, System.Data.DataSet firmwareData = null, int baudRate = 500000) {
		this.logFilePath = logFilePath;
		InitializeComponent();
		// Setting MaximumSize and MinimumSize to the same 550×520 prevents resizing. The absolute
		// layout in OnFormLoad is computed for this size.
		Size = new System.Drawing.Size(550, 520);
		this.MaximumSize = Size;
		this.MinimumSize = Size;
		embedded = device != null;
		this.baudRate = baudRate;
		if (!embedded) {
			reporter.AddLogListener(new System.EventHandler(OnLogEvent));
			analyzer = new Analyzer(true, false, false);
			analyzer.SetLogging(true);
			analyzer.AddNotified(new System.EventHandler(OnLogEvent));
			analyzer.AddUpdated(new System.EventHandler(OnAnalyzerUpdated));
			AppLog.Write(System.Reflection.Assembly.GetEntryAssembly().GetName().Name + StringLookup.GetString(-1377276724) + GetMachineId());
		} else {
			analyzer = device;
			this.firmwareData = firmwareData;
			// Starting at DEVICE_INFO makes OnFormLoad's closing GoNext call run the DEVICE_INFO
			// branch. With nextButton.Tag still null, that branch opens the offline page when
			// NeedsOfflineFile() holds and the upgrade notes otherwise.
			SetStep(WizardStep.DEVICE_INFO);
			portName = analyzer.GetPortName();
			deviceSerial = analyzer.GetSerialNumber().TrimStart('0');
			statusLabel.Text = UiResources.fxj();
		}

		busyIndicator = new BusyIndicator();
		FirmwareUpdater.AddProgressChanged(new System.EventHandler(OnProgressChanged));
		FirmwareUpdater.AddLogMessage(new System.EventHandler(OnLogEvent));
		FirmwareUpdater.SetDevice(analyzer);
		FirmwareUpdater.RegisterHandlers();
		welcomeLabel.Text = UiResources.fxi();
		connectionTitleLabel.Text = UiResources.fxb();
		progressHintLabel.Text = UiResources.fxk();
		progressLogTextBox.Text = UiResources.fxg() + System.Environment.NewLine;
		baudLabel.Text = UiResources.fwz() + baudRate;
		offlineTitleLabel.Text = UiResources.fxl();
		offlineHintLabel.Text = UiResources.fxm();
		progressWarningLabel.Text = UiResources.fxo();
		noPortLabel.Text = UiResources.fwo();
	}

	/// <summary>
	/// Must be called before the form loads, because OnFormLoad's noPortLabel check and GoNext's
	/// welcome branch read startMode. OFFLINE also calls AppPaths.SetOffline(true). MANUAL turns on
	/// bootloaderMode, so connect loops skip model polling from the start.
	/// </summary>
	public void SetStartMode(StartMode mode) {
		startMode = mode;
		if (startMode == StartMode.OFFLINE) {
			AppPaths.SetOffline(true);
		} else if (startMode == StartMode.MANUAL) {
			bootloaderMode = true;
		}
	}

	/// <summary>
	/// Returns the current reporter. TryInitialize and the close handler use it to upload
	/// logFilePath, and ShowLicense reads its GetKey value as the default e-mail.
	/// </summary>
	public DiagnosticReporter GetSecureStore() {
		return reporter;
	}

	/// <summary>
	/// Replaces the reporter. The OnLogEvent listener that the constructor added stays on the
	/// previous instance.
	/// </summary>
	public void SetSecureStore(DiagnosticReporter store) {
		reporter = store;
	}

	private void SetStep(WizardStep step) {
		currentStep = step;
		UpdateTitle();
	}

	/// <summary>
	/// Fetches the id from AppPaths.GetMachineId on first use and caches it. An empty result is fetched
	/// again on the next call.
	/// </summary>
	public string GetMachineId() {
		if (string.IsNullOrEmpty(machineId)) {
			machineId = AppPaths.GetMachineId();
		}

		return machineId;
	}

	/// <summary>
	/// Lays out every page with absolute coordinates, then calls GoNext to show the first page.
	/// StyleButtons must run first, because the page height and the button row are computed from
	/// nextButton.Height, which StyleButtons sets to 56. An exception is logged and leaves whatever
	/// layout was already done.
	/// </summary>
	private void OnFormLoad(object sender, System.EventArgs e) {
		try {
			Log(StringLookup.GetString(-1377276683) + startMode.ToString());
			Size = new System.Drawing.Size(550, 520);
			this.MaximumSize = Size;
			this.MinimumSize = Size;
			StyleButtons();
			HidePages();
			// All pages share this size and the (5,0) origin, so CenterX, which measures against
			// welcomeGroup, centres controls on any page. For example, a client area of 540×481
			// gives pages of 530×405.
			welcomeGroup.Size = new System.Drawing.Size(ClientSize.Width - 10, ClientSize.Height - 20 - nextButton.Height);
			deviceInfoGroup.Size = welcomeGroup.Size;
			connectionGroup.Size = welcomeGroup.Size;
			progressGroup.Size = welcomeGroup.Size;
			upgradeInfoGroup.Size = welcomeGroup.Size;
			offlineGroup.Size = welcomeGroup.Size;
			bootloaderGroup.Size = welcomeGroup.Size;
			licenseGroup.Size = welcomeGroup.Size;
			welcomeGroup.Location = new System.Drawing.Point(5, 0);
			deviceInfoGroup.Location = welcomeGroup.Location;
			connectionGroup.Location = welcomeGroup.Location;
			progressGroup.Location = welcomeGroup.Location;
			upgradeInfoGroup.Location = welcomeGroup.Location;
			offlineGroup.Location = welcomeGroup.Location;
			bootloaderGroup.Location = welcomeGroup.Location;
			licenseGroup.Location = welcomeGroup.Location;
			// Places the button row about halfway into the strip below the pages, moved up by the
			// button height and then down 10 px. With a page bottom of 405 and a form height of
			// 520: 405 + 57 - 56 + 10 = 416.
			int num = welcomeGroup.Bottom + (this.Height - welcomeGroup.Bottom) / 2 - nextButton.Height + 10;
			nextButton.Location = new System.Drawing.Point(welcomeGroup.Right - nextButton.Width, num);
			backButton.Location = new System.Drawing.Point(welcomeGroup.Left, num);
			helpButton.Location = new System.Drawing.Point(CenterX(helpButton.Width), num);
			welcomePicture.Location = new System.Drawing.Point(5, 10);
			welcomePicture.Size = new System.Drawing.Size(welcomeGroup.ClientRectangle.Width - 10, 170);
			welcomeLabel.Location = new System.Drawing.Point(CenterX(welcomeLabel.Width), welcomePicture.Bottom + 5);
			noPortLabel.Location = new System.Drawing.Point(noPortLabel.Width / 2 - welcomeLinkLabel.Width / 2, welcomeLabel.Bottom + 20);
			welcomeLinkLabel.Location = new System.Drawing.Point(CenterX(welcomeLinkLabel.Width), welcomeGroup.Height - 40);
			noPortLabel.Location = new System.Drawing.Point(CenterX(noPortLabel.Width), welcomeLinkLabel.Top - 40);
			// Scans once so noPortLabel can warn on the welcome page. In MANUAL mode the label is
			// never shown.
			analyzer.ScanPorts(true);
			noPortLabel.Visible = (analyzer.GetPortNames() == null || analyzer.GetPortNames().Length < 1) && startMode != StartMode.MANUAL;
			LayoutConnection();
			deviceTitleLabel.Location = new System.Drawing.Point(CenterX(deviceTitleLabel.Width), 20);
			deviceNameLabel.Location = new System.Drawing.Point(CenterX(deviceNameLabel.Width), deviceTitleLabel.Bottom + 20);
			versionLabel.Location = new System.Drawing.Point(20, deviceNameLabel.Bottom + 30);
			replyLabel.Location = new System.Drawing.Point(versionLabel.Location.X, versionLabel.Bottom + 10);
			modelLabel.Location = new System.Drawing.Point(versionLabel.Location.X, replyLabel.Bottom + 10);
			mainboardLabel.Location = new System.Drawing.Point(versionLabel.Location.X, modelLabel.Bottom + 10);
			expansionLabel.Location = new System.Drawing.Point(versionLabel.Location.X, mainboardLabel.Bottom + 10);
			expansionDetailLabel.Location = new System.Drawing.Point(versionLabel.Location.X, expansionLabel.Bottom + 10);
			progressImagePanel.Dock = System.Windows.Forms.DockStyle.Fill;
			progressPanel.Dock = System.Windows.Forms.DockStyle.Fill;
			progressPicture.Size = new System.Drawing.Size(150, 243);
			// Centres the 243-px picture vertically in the image panel, which fills the progress
			// page after the Dock change above.
			progressPicture.Location = new System.Drawing.Point(5, progressImagePanel.Height / 2 - progressPicture.Height / 2);
			progressHintLabel.Location = new System.Drawing.Point(progressPicture.Right + 10, progressPicture.Location.Y);
			progressHintLabel.MaximumSize = new System.Drawing.Size(welcomeGroup.Width - progressPicture.Width - 30, progressPicture.Height);
			// The log box takes the lower half of the progress panel. The bar, the status label
			// and the warning label are then stacked upward from it, so they must be placed in
			// this order.
			progressLogTextBox.Size = new System.Drawing.Size(progressPanel.Width - 10, progressPanel.Height / 2 - 10);
			progressLogTextBox.Location = new System.Drawing.Point(5, progressPanel.Height - progressLogTextBox.Height - 10);
			progressBar.Size = new System.Drawing.Size(progressPanel.Width - 10, progressBar.Height);
			progressBar.Location = new System.Drawing.Point(5, progressLogTextBox.Top - progressBar.Height - 10);
			progressStatusLabel.Location = new System.Drawing.Point(progressPanel.Width / 2 - progressStatusLabel.Width / 2, progressBar.Top - progressStatusLabel.Height - 10);
			progressWarningLabel.MaximumSize = new System.Drawing.Size(welcomeGroup.Width - 10, progressStatusLabel.Top - 10);
			progressWarningLabel.MinimumSize = progressWarningLabel.MaximumSize;
			progressWarningLabel.Location = new System.Drawing.Point(progressPanel.Width / 2 - progressWarningLabel.Width / 2, 5);
			offlineTitleLabel.Location = new System.Drawing.Point(CenterX(offlineTitleLabel.Width), 20);
			offlineLinkLabel.Location = new System.Drawing.Point(CenterX(offlineLinkLabel.Width), offlineTitleLabel.Bottom + 10);
			offlineHintLabel.Location = new System.Drawing.Point(CenterX(offlineHintLabel.Width), offlineLinkLabel.Bottom + 20);
			offlineFileTextBox.Size = new System.Drawing.Size(offlineGroup.Width - 20, offlineFileTextBox.Height);
			offlineFileTextBox.Location = new System.Drawing.Point(10, offlineHintLabel.Bottom + 20);
			browseButton.Location = new System.Drawing.Point(CenterX(browseButton.Width), offlineFileTextBox.Bottom + 20);
			bootloaderTitleLabel.Location = new System.Drawing.Point(CenterX(bootloaderTitleLabel.Width), 10);
			analyzerRadio.Location = new System.Drawing.Point(welcomeGroup.Width / 2 - analyzerRadio.Width - 5, bootloaderTitleLabel.Bottom + 10);
			generatorRadio.Location = new System.Drawing.Point(welcomeGroup.Width / 2 + 5, analyzerRadio.Location.Y);
			bootloaderPicture.Size = new System.Drawing.Size(293, 200);
			StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			// In standalone use currentStep is still UNKNOWN here, so GoNext falls through to its
			// default and shows the welcome page.
			GoNext();
		} catch (System.Exception ex) {
			LogException(ex);
		}
	}

	/// <summary>
	/// Runs the online checks after the form is first shown, in standalone use only.
	/// </summary>
	private void OnFormShown(object sender, System.EventArgs e) {
		if (!embedded) {
			CheckOnline();
		}
	}

	private void ShowWelcome() {
		try {
			SetStep(WizardStep.WELCOME);
			HidePages();
			welcomeGroup.Visible = true;
		} catch (System.Exception ex) {
			LogException(ex);
		}
	}

	/// <summary>
	/// Rescans before UpdatePortLabel so the label shows a port found now. With no port,
	/// UpdatePortLabel warns and disables Next.
	/// </summary>
	private void ShowConnection() {
		HidePages();
		SetStep(WizardStep.DEVICE_CONNECTION);
		analyzer.ScanPorts(true);
		connectionGroup.Visible = true;
		UpdatePortLabel(false);
	}

	/// <summary>
	/// Shows the bootloader page with Next disabled. The hint and picture follow the current
	/// baudRate. The timer started here rescans ports until the expected one appears, then sets
	/// portReady, which enables Next. The timer calls this again when the user rejects the detected
	/// device type.
	/// </summary>
	private void ShowManualBootloader() {
		HidePages();
		SetStep(WizardStep.MANUAL_BOOTLOADER);
		nextButton.Enabled = false;
		nextButton.Visible = true;
		if (baudRate == 500000) {
			bootloaderHintLabel.Text = UiResources.fwc();
		} else {
			bootloaderHintLabel.Text = UiResources.fwe();
		}

		bootloaderHintLabel.Location = new System.Drawing.Point(CenterX(bootloaderHintLabel.Width), generatorRadio.Bottom + 10);
		bootloaderPicture.Location = new System.Drawing.Point(CenterX(bootloaderPicture.Width), bootloaderHintLabel.Bottom + 10);
		UpdateDeviceTypeImages();
		analyzer.SetUseCachedNames(true);
		StartTimer();
		bootloaderGroup.Visible = true;
	}

	/// <summary>
	/// Hides only GroupBox and Panel controls placed directly on the form, which are the pages. The
	/// buttons stay visible, and the panels inside progressGroup keep their own visibility.
	/// </summary>
	private void HidePages() {
		System.Windows.Forms.Control.ControlCollection controls = Controls;
		foreach (System.Windows.Forms.Control item in controls) {
			if (item is System.Windows.Forms.GroupBox || item is System.Windows.Forms.Panel) {
				item.Visible = false;
			}
		}
	}

	/// <summary>
	/// When FirmwareUpdater says an update is required, validates the device and shows its details.
	/// Otherwise it asks whether to fall back to the manual bootloader page. Resetting startMode to
	/// STANDARD first makes ValidateDevice take the firmware-loading path here even after a LICENSE
	/// start.
	/// </summary>
	private void ShowDeviceInfo() {
		try {
			startMode = StartMode.STANDARD;
			if (FirmwareUpdater.IsUpdateRequired()) {
				HidePages();
				SetStep(WizardStep.DEVICE_INFO);
				ValidateDevice();
				deviceTitleLabel.Location = new System.Drawing.Point(CenterX(deviceTitleLabel.Width), 20);
				deviceNameLabel.Location = new System.Drawing.Point(CenterX(deviceNameLabel.Width), deviceTitleLabel.Bottom + 10);
				statusLabel.Location = new System.Drawing.Point(CenterX(statusLabel.Width), expansionDetailLabel.Bottom + 20);
				// ValidateDevice hides Next when IsUpgradeAvailable() is false outside offline mode. For a
				// licensable device, Next reappears here as the button to the license page, marked
				// through its Tag.
				if (!AppPaths.IsUpgradeAvailable() && !AppPaths.NeedsOfflineFile() && IsLicensable()) {
					nextButton.Tag = StringLookup.GetString(-1377276581);
					nextButton.Visible = true;
					nextButton.Image = UiResources.ftz();
				}

				analyzer.SendReset();
				string reply = string.Empty;
				analyzer.ReadResponse(true, out reply);
				deviceInfoGroup.Visible = true;
			} else if (ShowMessage(UiResources.fxn(), this, AppPaths.MessageFlags.Question, StringLookup.GetString(-1377276690), System.Windows.Forms.MessageBoxButtons.OKCancel, System.Windows.Forms.MessageBoxIcon.None, false, System.Windows.Forms.MessageBoxDefaultButton.Button2)) {
				bootloaderMode = true;
				Log(StringLookup.GetString(-1377276658));
				ShowManualBootloader();
				deviceSerial = analyzer.GetSerialNumber().TrimStart('0');
			}
		} catch (System.Exception ex) {
			LogException(ex);
		}
	}

	/// <summary>
	/// Runs in two phases chosen by submit. With false it builds the license page and sets
	/// DEVICE_LICENSE_PROGRESS, so the next Next click calls back with true. With true it checks
	/// the e-mail, then classifies the key by length. A key of 24 characters that becomes 20
	/// without the separator string goes to ActivateLicense, one of 18 that becomes 16 goes to
	/// RequestLicense, and anything else is rejected with a message. The cursor is reset whatever
	/// happens.
	/// </summary>
	private void ShowLicense(bool submit) {
		try {
			StopTimer();
			nextButton.Image = UiResources.fuf();
			if (!submit) {
				HidePages();
				licenseTitleLabel.Text = UiResources.fum();
				machineCodeTitleLabel.Text = UiResources.fun();
				// The machine code comes from CryptoUtil.hew and is read-only. ActivateLicense
				// later requires the server's answer to equal this text.
				machineCodeTextBox.Text = CryptoUtil.hew();
				licenseTitleLabel.Location = new System.Drawing.Point(5, 20);
				purchaseButton.Location = new System.Drawing.Point(CenterX(purchaseButton.Width), licenseTitleLabel.Bottom + 10);
				purchaseButton.Visible = true;
				machineCodeTitleLabel.Top = purchaseButton.Bottom + 30;
				machineCodeTitleLabel.Left = licenseTitleLabel.Left;
				machineCodeTextBox.Top = machineCodeTitleLabel.Bottom + 20;
				machineCodeLabel.Top = machineCodeTextBox.Top + (machineCodeTextBox.Height - machineCodeLabel.Height) / 2;
				emailTextBox.Top = machineCodeTextBox.Bottom + 10;
				if (string.IsNullOrEmpty(emailTextBox.Text)) {
					emailTextBox.Text = reporter.GetKey();
				}

				emailLabel.Top = emailTextBox.Top + (emailTextBox.Height - emailLabel.Height) / 2;
				licenseKeyTextBox.Top = emailTextBox.Bottom + 10;
				licenseKeyLabel.Top = licenseKeyTextBox.Top + (licenseKeyTextBox.Height - licenseKeyLabel.Height) / 2;
				// The text boxes start 5 px right of the wider label and end 10 px before the page
				// edge. For example, label right edges of 80 and 95 give a left of 100, and on a
				// 530-px page the width is 530 - 100 - 10 = 420.
				int num = System.Math.Max(emailLabel.Right, licenseKeyLabel.Right) + 5;
				int num2 = licenseGroup.Width - num - 10;
				licenseKeyTextBox.Location = new System.Drawing.Point(num, licenseKeyTextBox.Location.Y);
				emailTextBox.Location = new System.Drawing.Point(num, emailTextBox.Location.Y);
				machineCodeTextBox.Location = new System.Drawing.Point(num, machineCodeTextBox.Location.Y);
				licenseKeyTextBox.Width = num2;
				emailTextBox.Width = licenseKeyTextBox.Width;
				machineCodeTextBox.Width = licenseKeyTextBox.Width;
				optionsLabel.Top = licenseKeyLabel.Bottom + 20;
				UpdateOptionsLabel();
				licenseGroup.Visible = true;
				nextButton.Enabled = false;
				SetStep(WizardStep.DEVICE_LICENSE_PROGRESS);
				return;
			}

			// Upper-cases and trims the key. text2 is the key without the separator string and
			// serves only the length test.
			string text = licenseKeyTextBox.Text.ToUpper().Trim();
			string text2 = text.Replace(StringLookup.GetString(-1377277792), string.Empty);
			bool flag = false;
			bool flag2 = false;
			// An invalid or empty e-mail stops here: neither flag is set, so neither activation
			// nor request runs.
			if (string.IsNullOrEmpty(emailTextBox.Text) || !MailNotifier.IsValidEmail(emailTextBox.Text, false)) {
				Log(StringLookup.GetString(-1377276595) + emailTextBox.Text);
				ShowMessage(StringLookup.GetString(-1377276575), this, AppPaths.MessageFlags.Exclamation, StringLookup.GetString(-1377276486), System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.None, false, System.Windows.Forms.MessageBoxDefaultButton.Button2);
			} else if (text.Length == 24 && text2.Length == 20) {
				flag2 = true;
			} else if (text.Length == 18 && text2.Length == 16) {
				flag = true;
			} else {
				ShowMessage(StringLookup.GetString(-1377276458), this, AppPaths.MessageFlags.Exclamation, StringLookup.GetString(-1377279469), System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.None, false, System.Windows.Forms.MessageBoxDefaultButton.Button2);
			}

			if (flag2) {
				nextButton.Enabled = false;
				licenseKeyTextBox.Enabled = false;
				emailTextBox.Enabled = false;
				// The fields stay locked while activating. On failure the key is cleared and the
				// fields unlocked for another try; on success Next and the options list are
				// hidden.
				if (ActivateLicense()) {
					nextButton.Visible = false;
					optionsLabel.Visible = false;
				} else {
					licenseKeyTextBox.Enabled = true;
					licenseKeyTextBox.Text = string.Empty;
					emailTextBox.Enabled = true;
				}

				busyIndicator.Restore();
				FlushReporterMessages();
			} else if (flag) {
				// After a successful request the page asks for the key that the request produced.
				// The entered code goes into the title, the key box is cleared, and the e-mail box
				// is locked.
				if (RequestLicense()) {
					licenseTitleLabel.Text = UiResources.fuk().Replace(StringLookup.GetString(-1377279474), text);
					machineCodeTitleLabel.Text = UiResources.ful();
					licenseKeyLabel.Text = licenseKeyLabel.Text.Replace(StringLookup.GetString(-1377279435), string.Empty);
					licenseKeyTextBox.Text = string.Empty;
					emailTextBox.Enabled = false;
					emailLabel.Enabled = false;
					purchaseButton.Visible = false;
					licenseKeyTextBox.Focus();
				}

				FlushReporterMessages();
			}
		} catch (System.Exception ex) {
			LogException(ex);
			FlushReporterMessages();
		} finally {
			System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
		}
	}

	/// <summary>
	/// Hides only the two pages that can come before it, fills the notes page and shows it. GoNext,
	/// the only caller, catches exceptions thrown by LoadUpgradeInfo.
	/// </summary>
	private void ShowUpgradeInfo() {
		deviceInfoGroup.Visible = false;
		bootloaderGroup.Visible = false;
		SetStep(WizardStep.UPGRADE_INFO);
		LoadUpgradeInfo();
		upgradeInfoGroup.Visible = true;
	}

	/// <summary>
	/// Shows the progress page with a picture chosen by edition and speed. If FirmwareUpdater holds
	/// a verified image, it also starts the device side and the polling timer. The progress panel
	/// itself stays hidden until OnProgressChanged sees showProgressPending. Without a verified
	/// image the page appears with Next disabled and no timer.
	/// </summary>
	private void StartUpgrade() {
		try {
			HidePages();
			browseButton.Visible = false;
			progressImagePanel.Visible = false;
			progressPanel.Visible = false;
			SetStep(WizardStep.UPGRADE_PROGRESS);
			System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
			DetectEdition();
			// Each edition has a fast and a slow picture. Standard and audio-pro share one pair.
			switch (edition) {
				case ProductEdition.SA_STANDARD:
				case ProductEdition.SA_AUDIOPRO: {
					if (baudRate == 500000) {
						progressPicture.Image = UiResources.fvg();
					} else {
						progressPicture.Image = UiResources.fvf();
					}

					break;
				}
				case ProductEdition.SA_PLUS: {
					if (baudRate == 500000) {
						progressPicture.Image = UiResources.fva();
					} else {
						progressPicture.Image = UiResources.fuz();
					}

					break;
				}
				case ProductEdition.GENERATOR: {
					if (baudRate == 500000) {
						progressPicture.Image = UiResources.fus();
					} else {
						progressPicture.Image = UiResources.fur();
					}

					break;
				}
				default:
					Log(StringLookup.GetString(-1377279453));
					progressPicture.Image = UiResources.fvg();
					break;
			}

			if (bootloaderMode) {
				showProgressPending = true;
			}

			progressHintLabel.MinimumSize = progressHintLabel.MaximumSize;
			nextButton.Enabled = false;
			// Autoscale is turned off here and back on in ShowResults. The extra command is sent
			// only when the device is not in bootloader mode.
			if (FirmwareUpdater.IsVerified()) {
				analyzer.SetAutoScale(false);
				string reply = string.Empty;
				analyzer.ReadResponse(true, out reply);
				if (!bootloaderMode) {
					analyzer.SendCommand(StringLookup.GetString(-1377291112));
				}

				Log(StringLookup.GetString(-1377279421));
				StartTimer();
				// ConfirmClose appends this text to its question. Embedded use adds one more line.
				closeWarning = System.Environment.NewLine + UiResources.fvj();
				if (embedded) {
					closeWarning += StringLookup.GetString(-1377279367);
				}

				showProgressPending = true;
			}
		} catch (System.Exception ex) {
			LogException(ex);
		} finally {
			progressImagePanel.Visible = true;
			progressGroup.Visible = true;
			System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
		}
	}

	/// <summary>
	/// Reconnects after the upgrade, polling for a model up to 50 times with 100 ms sleeps, about 5
	/// s in all, then reuses the device page to report the outcome. The loop always runs at least
	/// once and stops after one pass in bootloader mode. Fifty tries, or IsPortOpen() still false,
	/// produces an error message, but the page is still shown.
	/// </summary>
	private void ShowResults() {
		try {
			System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
			analyzer.SetAutoScale(true);
			if (!analyzer.IsPortOpen()) {
				Log(StringLookup.GetString(-1377279331) + portName + StringLookup.GetString(-1377279307) + baudRate);
				analyzer.OpenPort(portName, baudRate, false, false);
			}

			analyzer.SendFlag(false);
			int num = 0;
			string reply = string.Empty;
			do {
				analyzer.ReadResponse(true, out reply);
				num++;
				System.Threading.Thread.Sleep(100);
			} while (analyzer.GetDetectedModel() == TraceData.DeviceModel.MODEL_NONE && num < 50 && !bootloaderMode);
			System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
			if (num >= 50 || !analyzer.IsPortOpen()) {
				string text = StringLookup.GetString(-1377279328) + portName + System.Environment.NewLine;
				Log(StringLookup.GetString(-1377279292) + text);
				ShowMessage(text, this, AppPaths.MessageFlags.Error, StringLookup.GetString(-1377279242), System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.None, false, System.Windows.Forms.MessageBoxDefaultButton.Button2);
			}

			progressGroup.Visible = false;
			ShowDeviceDetails(true);
			// The title depends on IsCompleted: success appends one text, failure turns the title
			// red and appends another.
			if (FirmwareUpdater.IsCompleted()) {
				deviceTitleLabel.Text += UiResources.fxq();
			} else {
				deviceTitleLabel.ForeColor = System.Drawing.Color.Red;
				deviceTitleLabel.Text += UiResources.fxp();
			}

			if (!string.IsNullOrEmpty(deviceSerial)) {
				// Leading zeros are trimmed from both the serial and the version, so a version
				// string of "0412" shows as "412".
				versionLabel.Text = FirmwareUpdater.IsCompleted() ? UiResources.fvx() + deviceSerial.TrimStart('0') + UiResources.fxh() + FirmwareUpdater.GetVersionText().TrimStart('0') : UiResources.fvw();
			} else {
				versionLabel.Text = FirmwareUpdater.IsCompleted() ? UiResources.fvy() + analyzer.GetSerialNumber().TrimStart('0') : UiResources.fvw();
			}

			Log(versionLabel.Text);
			deviceTitleLabel.Location = new System.Drawing.Point(CenterX(deviceTitleLabel.Width), 20);
			replyLabel.Text = UiResources.fvv() + FirmwareUpdater.GetDeviceInfo();
			statusLabel.Visible = false;
			backButton.Visible = true;
			downloadButton.Location = new System.Drawing.Point(CenterX(downloadButton.Width), expansionDetailLabel.Bottom + 20);
			// A licensable device keeps Next as the license button. Otherwise Next disappears and
			// the user can only close the form.
			if (IsLicensable()) {
				nextButton.Tag = StringLookup.GetString(-1377276581);
				nextButton.Visible = true;
				nextButton.Image = UiResources.ftz();
			} else {
				nextButton.Visible = false;
			}

			SetStep(WizardStep.UPGRADE_RESULTS);
			downloadButton.Visible = true;
			deviceInfoGroup.Visible = true;
		} catch (System.Exception ex) {
			LogException(ex);
		} finally {
			System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
		}
	}

	/// <summary>
	/// Next stays disabled until the browse handler in InitializeComponent stores a file in
	/// offlineFilePath and enables it.
	/// </summary>
	private void ShowOffline() {
		HidePages();
		Log(StringLookup.GetString(-1377279264));
		SetStep(WizardStep.UPGRADE_OFFLINE);
		nextButton.Enabled = false;
		browseButton.Visible = true;
		offlineGroup.Visible = true;
	}

	private void OnNextClick(object sender, System.EventArgs e) {
		GoNext();
	}

	/// <summary>
	/// Single dispatcher for the Next button. The switch on currentStep chooses the next page,
	/// often also checking startMode, bootloaderMode, the Tag marker and AppPaths flags. Any
	/// exception is logged and the current page stays in place.
	/// </summary>
	private void GoNext() {
		try {
			switch (currentStep) {
				case WizardStep.WELCOME: {
					// In MANUAL start, portReady false makes the bootloader page's timer scan for
					// the port.
					if (startMode == StartMode.MANUAL) {
						portReady = false;
						ShowManualBootloader();
					} else {
						analyzer.ScanPorts(true);
						// Exactly one port is tried automatically at 500000. Zero or several
						// ports, or a failed connect, lead to the connection page, where the user
						// picks a port.
						if (analyzer.GetPortNames() != null && analyzer.GetPortNames().Length == 1) {
							portName = analyzer.GetPortNames()[0];
							if (TryConnect(analyzer.GetPortNames()[0], 500000)) {
								if (startMode == StartMode.OFFLINE) {
									ShowOffline();
								} else if (startMode == StartMode.LICENSE && IsLicensable()) {
									// In LICENSE mode the device is validated while startMode is
									// still LICENSE, which skips firmware loading. If IsLicensingEnabled() holds,
									// the license page opens directly. Otherwise validated is
									// reset so that ShowDeviceInfo repeats the checks as STANDARD.
									ValidateDevice();
									if (AppPaths.IsLicensingEnabled()) {
										ShowLicense(false);
									} else {
										validated = false;
										ShowDeviceInfo();
									}
								} else {
									ShowDeviceInfo();
								}
							} else {
								ShowConnection();
							}
						} else {
							ShowConnection();
						}
					}

					break;
				}
				case WizardStep.DEVICE_CONNECTION: {
					// A failed connect may have set bootloaderMode through TryConnect's prompt,
					// which leads to the manual bootloader page. Otherwise the user stays on the
					// connection page.
					if (ConnectSelectedPort()) {
						ShowDeviceInfo();
					} else if (bootloaderMode) {
						ShowManualBootloader();
					}

					break;
				}
				case WizardStep.DEVICE_INFO: {
					// The Tag marker set by ShowDeviceInfo or ShowResults sends Next to the
					// license page instead of the upgrade.
					if (nextButton.Tag != null && nextButton.Tag.ToString() == StringLookup.GetString(-1377276581)) {
						ShowLicense(false);
					} else if (AppPaths.NeedsOfflineFile()) {
						ShowOffline();
					} else {
						ShowUpgradeInfo();
					}

					break;
				}
				case WizardStep.UPGRADE_INFO: {
					// The confirmation shows the serial and the target version. A true answer
					// restores Back's plain image and drops its marker, so Back closes the form
					// from now on.
					string text = StringLookup.GetString(-1377279226) + System.Environment.NewLine + StringLookup.GetString(-1377279146) + deviceSerial + StringLookup.GetString(-1377279157) + availableVersion;
					if (ShowMessage(text, this, AppPaths.MessageFlags.Error, StringLookup.GetString(-1377279130), System.Windows.Forms.MessageBoxButtons.OKCancel, System.Windows.Forms.MessageBoxIcon.None, false, System.Windows.Forms.MessageBoxDefaultButton.Button2)) {
						backButton.Image = UiResources.ftr();
						backButton.Tag = null;
						StartUpgrade();
					}

					break;
				}
				case WizardStep.UPGRADE_PROGRESS: {
					ShowResults();
					break;
				}
				case WizardStep.UPGRADE_RESULTS: {
					if (nextButton.Tag != null && nextButton.Tag.ToString() == StringLookup.GetString(-1377276581)) {
						ShowLicense(false);
					} else {
						Close();
					}

					break;
				}
				case WizardStep.UPGRADE_OFFLINE: {
					// With a picked file, bootloader mode upgrades at once. Otherwise
					// ShowDeviceInfo runs ValidateDevice, which checks the file with LoadOfflineFile.
					if (System.IO.File.Exists(offlineFilePath)) {
						if (bootloaderMode) {
							StartUpgrade();
						} else {
							ShowDeviceInfo();
						}
					} else {
						string text = StringLookup.GetString(-1377279079) + System.Environment.NewLine + offlineFilePath;
						ShowMessage(text, this, AppPaths.MessageFlags.Exclamation, StringLookup.GetString(-1377279025), System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand, false, System.Windows.Forms.MessageBoxDefaultButton.Button2);
						Log(StringLookup.GetString(-1377279292) + text + offlineFilePath);
					}

					break;
				}
				case WizardStep.MANUAL_BOOTLOADER: {
					// ConnectBootloader opens the port. When NeedsOfflineFile() holds, the offline page comes
					// next so a file can be picked.
					if (ConnectBootloader()) {
						if (AppPaths.NeedsOfflineFile()) {
							ShowOffline();
						} else {
							StartUpgrade();
						}
					}

					break;
				}
				case WizardStep.DEVICE_LICENSE: {
					// Closes the wizard when analyzer is null, IsPortOpen() is false, or SupportsOptions() is false;
					// otherwise opens the license page.
					if (analyzer == null || !analyzer.IsPortOpen()) {
						System.Windows.Forms.MessageBox.Show(this, StringLookup.GetString(-1377278983), StringLookup.GetString(-1377279954));
						nextButton.Visible = false;
						Close();
					} else if (!analyzer.SupportsOptions()) {
						System.Windows.Forms.MessageBox.Show(this, StringLookup.GetString(-1377279921), StringLookup.GetString(-1377279954));
						nextButton.Visible = false;
						Close();
					} else {
						ShowLicense(false);
					}

					break;
				}
				case WizardStep.DEVICE_LICENSE_PROGRESS: {
					ShowLicense(true);
					break;
				}
				default: {
					ShowWelcome();
					break;
				}
			}
		} catch (System.Exception ex) {
			LogException(ex);
		}
	}

	/// <summary>
	/// Gives every navigation button and image radio the same 122×56 size, an image instead of
	/// text, and a flat borderless look copied from helpButton. OnFormLoad's positions depend on
	/// these sizes, so this runs before any layout.
	/// </summary>
	private void StyleButtons() {
		nextButton.Size = new System.Drawing.Size(122, 56);
		backButton.Size = nextButton.Size;
		rescanButton.Size = nextButton.Size;
		helpButton.Size = nextButton.Size;
		selectPortButton.Size = nextButton.Size;
		purchaseButton.Size = nextButton.Size;
		fastSpeedRadio.Size = nextButton.Size;
		slowSpeedRadio.Size = nextButton.Size;
		latestNotesRadio.Size = nextButton.Size;
		fullNotesRadio.Size = nextButton.Size;
		downloadNotesButton.Size = nextButton.Size;
		downloadButton.Size = nextButton.Size;
		browseButton.Size = nextButton.Size;
		analyzerRadio.Size = nextButton.Size;
		generatorRadio.Size = nextButton.Size;
		helpButton.Image = UiResources.ftv();
		helpButton.Text = string.Empty;
		helpButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
		helpButton.FlatAppearance.BorderSize = 0;
		backButton.Image = UiResources.ftr();
		backButton.FlatStyle = helpButton.FlatStyle;
		backButton.FlatAppearance.BorderSize = helpButton.FlatAppearance.BorderSize;
		backButton.Text = string.Empty;
		nextButton.Image = UiResources.fuf();
		nextButton.FlatStyle = helpButton.FlatStyle;
		nextButton.FlatAppearance.BorderSize = helpButton.FlatAppearance.BorderSize;
		nextButton.Text = string.Empty;
		rescanButton.Image = UiResources.fui();
		rescanButton.FlatStyle = helpButton.FlatStyle;
		rescanButton.FlatAppearance.BorderSize = helpButton.FlatAppearance.BorderSize;
		rescanButton.Text = string.Empty;
		selectPortButton.Image = UiResources.fuj();
		selectPortButton.FlatStyle = helpButton.FlatStyle;
		selectPortButton.FlatAppearance.BorderSize = helpButton.FlatAppearance.BorderSize;
		selectPortButton.Text = string.Empty;
		fastSpeedRadio.Image = UiResources.ftw();
		fastSpeedRadio.FlatStyle = helpButton.FlatStyle;
		fastSpeedRadio.Text = string.Empty;
		fastSpeedRadio.FlatAppearance.BorderSize = helpButton.FlatAppearance.BorderSize;
		fastSpeedRadio.FlatAppearance.CheckedBackColor = System.Drawing.SystemColors.Control;
		slowSpeedRadio.Image = UiResources.fuc();
		slowSpeedRadio.FlatStyle = helpButton.FlatStyle;
		slowSpeedRadio.FlatAppearance.BorderSize = helpButton.FlatAppearance.BorderSize;
		slowSpeedRadio.Text = string.Empty;
		slowSpeedRadio.FlatAppearance.CheckedBackColor = System.Drawing.SystemColors.Control;
		latestNotesRadio.Image = UiResources.fud();
		latestNotesRadio.FlatStyle = helpButton.FlatStyle;
		latestNotesRadio.Text = string.Empty;
		latestNotesRadio.FlatAppearance.CheckedBackColor = System.Drawing.SystemColors.Control;
		latestNotesRadio.FlatAppearance.BorderSize = helpButton.FlatAppearance.BorderSize;
		fullNotesRadio.Image = UiResources.ftq();
		fullNotesRadio.FlatStyle = helpButton.FlatStyle;
		fullNotesRadio.FlatAppearance.BorderSize = helpButton.FlatAppearance.BorderSize;
		fullNotesRadio.Text = string.Empty;
		fullNotesRadio.FlatAppearance.CheckedBackColor = System.Drawing.SystemColors.Control;
		downloadButton.Image = UiResources.fuh();
		downloadButton.FlatStyle = helpButton.FlatStyle;
		downloadButton.FlatAppearance.BorderSize = helpButton.FlatAppearance.BorderSize;
		downloadButton.Text = string.Empty;
		downloadNotesButton.Image = UiResources.fuh();
		downloadNotesButton.FlatStyle = helpButton.FlatStyle;
		downloadNotesButton.FlatAppearance.BorderSize = helpButton.FlatAppearance.BorderSize;
		downloadNotesButton.Text = string.Empty;
		browseButton.Image = UiResources.fua();
		browseButton.FlatStyle = helpButton.FlatStyle;
		browseButton.FlatAppearance.BorderSize = helpButton.FlatAppearance.BorderSize;
		browseButton.Text = string.Empty;
		purchaseButton.FlatStyle = helpButton.FlatStyle;
		purchaseButton.FlatAppearance.BorderSize = helpButton.FlatAppearance.BorderSize;
		purchaseButton.Text = string.Empty;
		purchaseButton.Image = UiResources.fug();
		analyzerRadio.Image = UiResources.ftm();
		analyzerRadio.FlatStyle = helpButton.FlatStyle;
		analyzerRadio.Text = string.Empty;
		analyzerRadio.FlatAppearance.BorderSize = helpButton.FlatAppearance.BorderSize;
		analyzerRadio.FlatAppearance.CheckedBackColor = System.Drawing.SystemColors.Control;
		generatorRadio.Image = UiResources.ftu();
		generatorRadio.FlatStyle = helpButton.FlatStyle;
		generatorRadio.Text = string.Empty;
		generatorRadio.FlatAppearance.BorderSize = helpButton.FlatAppearance.BorderSize;
		generatorRadio.FlatAppearance.CheckedBackColor = System.Drawing.SystemColors.Control;
	}

	/// <summary>
	/// Returns true when the close should be cancelled. No question is asked on the welcome,
	/// connection and upgrade-progress pages, or whenever Next is hidden. Otherwise the text
	/// depends on the page and mode, closeWarning is appended, and a false answer from ShowMessage
	/// cancels. The FormClosing handler clears canPoll while this runs and restores it when
	/// cancelling.
	/// </summary>
	private bool ConfirmClose() {
		bool flag = nextButton.Visible;
		string text = string.Empty;
		if (currentStep == WizardStep.WELCOME || currentStep == WizardStep.DEVICE_CONNECTION || currentStep == WizardStep.UPGRADE_PROGRESS) {
			flag = false;
		} else if (currentStep == WizardStep.DEVICE_INFO) {
			if (nextButton.Tag != null && nextButton.Tag.ToString() == StringLookup.GetString(-1377276581)) {
				text = UiResources.fvl();
			} else {
				text = (embedded ? UiResources.fvk() : UiResources.fvm());
			}
		} else if (currentStep == WizardStep.DEVICE_LICENSE || currentStep == WizardStep.DEVICE_LICENSE_PROGRESS || currentStep == WizardStep.UPGRADE_RESULTS) {
			text = UiResources.fvl();
		} else {
			text = (embedded ? UiResources.fvk() : UiResources.fvm());
		}

		return flag && !ShowMessage(text + System.Environment.NewLine + closeWarning, this, AppPaths.MessageFlags.Error, StringLookup.GetString(-1377279728), System.Windows.Forms.MessageBoxButtons.YesNo, System.Windows.Forms.MessageBoxIcon.None, false, System.Windows.Forms.MessageBoxDefaultButton.Button2);
	}

	private void OnWelcomeLinkClick(object sender, System.EventArgs e) {
		AppPaths.ShowWelcomeHelp(this);
	}

	/// <summary>
	/// Picks a help topic for the current page. Most topics are a shared prefix plus a page string.
	/// The offline and bootloader pages use a single string, and an unexpected step is logged and
	/// gets the welcome topic.
	/// </summary>
	private void OnHelpClick(object sender, System.EventArgs e) {
		string empty = string.Empty;
		switch (currentStep) {
			case WizardStep.WELCOME: {
				empty = StringLookup.GetString(-1377279689) + StringLookup.GetString(-1377279678);
				break;
			}
			case WizardStep.DEVICE_CONNECTION: {
				empty = StringLookup.GetString(-1377279689) + StringLookup.GetString(-1377279628);
				break;
			}
			case WizardStep.DEVICE_INFO: {
				empty = StringLookup.GetString(-1377279689) + StringLookup.GetString(-1377279633);
				break;
			}
			case WizardStep.UPGRADE_INFO: {
				empty = StringLookup.GetString(-1377279689) + StringLookup.GetString(-1377279609);
				break;
			}
			case WizardStep.UPGRADE_PROGRESS:
			case WizardStep.UPGRADE_RESULTS: {
				empty = StringLookup.GetString(-1377279689) + StringLookup.GetString(-1377279556);
				break;
			}
			case WizardStep.UPGRADE_OFFLINE: {
				empty = StringLookup.GetString(-1377279530);
				break;
			}
			case WizardStep.MANUAL_BOOTLOADER: {
				empty = StringLookup.GetString(-1377279519);
				break;
			}
			case WizardStep.DEVICE_LICENSE:
			case WizardStep.DEVICE_LICENSE_PROGRESS: {
				empty = StringLookup.GetString(-1377279689) + StringLookup.GetString(-1377278405);
				break;
			}
			default: {
				empty = StringLookup.GetString(-1377279689) + StringLookup.GetString(-1377279678);
				Log(StringLookup.GetString(-1377278369) + currentStep);
				break;
			}
		}

		AppPaths.ShowNotice(empty, this, StringLookup.GetString(-1377279728), true);
	}

	/// <summary>
	/// When its Tag holds the marker from LoadUpgradeInfo, Back returns from the notes page to the
	/// device page and restores the plain image. Otherwise it closes the form, which passes through
	/// ConfirmClose.
	/// </summary>
	private void OnBackClick(object sender, System.EventArgs e) {
		try {
			if (backButton.Tag != null && backButton.Tag.ToString() == StringLookup.GetString(-1377278338)) {
				SetStep(WizardStep.DEVICE_INFO);
				upgradeInfoGroup.Visible = false;
				backButton.Image = UiResources.ftr();
				backButton.Tag = null;
				ShowDeviceDetails(false);
				statusLabel.Location = new System.Drawing.Point(CenterX(statusLabel.Width), expansionDetailLabel.Bottom + 20);
				deviceInfoGroup.Visible = true;
			} else {
				Close();
			}
		} catch (System.Exception ex) {
			Log(StringLookup.GetString(-1377279292) + ex);
		}
	}

	/// <summary>
	/// Returns the title text for currentStep and logs it. UNKNOWN is logged and yields an empty
	/// title.
	/// </summary>
	private string GetStepTitle() {
		string empty = string.Empty;
		switch (currentStep) {
			case WizardStep.WELCOME: {
				empty = UiResources.fxw();
				break;
			}
			case WizardStep.DEVICE_CONNECTION: {
				empty = UiResources.fvt();
				break;
			}
			case WizardStep.DEVICE_INFO: {
				empty = UiResources.fvz();
				break;
			}
			case WizardStep.UPGRADE_INFO: {
				empty = UiResources.fxr();
				break;
			}
			case WizardStep.UPGRADE_PROGRESS: {
				empty = UiResources.fxt();
				break;
			}
			case WizardStep.UPGRADE_RESULTS: {
				empty = UiResources.fxu();
				break;
			}
			case WizardStep.UPGRADE_OFFLINE: {
				empty = UiResources.fxs();
				break;
			}
			case WizardStep.MANUAL_BOOTLOADER: {
				empty = UiResources.fwi();
				break;
			}
			case WizardStep.DEVICE_LICENSE:
			case WizardStep.DEVICE_LICENSE_PROGRESS: {
				empty = UiResources.fvi();
				break;
			}
			default: {
				Log(StringLookup.GetString(-1377278369) + currentStep.ToString());
				break;
			}
		}

		Log(StringLookup.GetString(-1377278363) + empty);
		return empty;
	}

	/// <summary>
	/// Embedded use shows a prefix and the step title. Standalone use also puts the machine id in
	/// the title, fetching it on first use.
	/// </summary>
	private void UpdateTitle() {
		Text = (embedded ? (UiResources.fwx() + GetStepTitle()) : (UiResources.fwy() + GetMachineId() + StringLookup.GetString(-1377278306) + GetStepTitle()));
	}

	/// <summary>
	/// Sets edition, and leaves it unchanged when IsPortOpen() is false. Outside bootloader mode the
	/// analyzer decides: a non-generator with IsUnlocked() is audio-pro, with SupportsOptions() is plus, and otherwise
	/// standard. In bootloader mode FirmwareUpdater's status wins: zero or eight gives plus, two
	/// gives audio-pro, and only then does the radio choice count. That branch also sets
	/// showProgressPending, so callers such as GetEditionKey or ShowDeviceDetails arm the
	/// progress-panel swap.
	/// </summary>
	private void DetectEdition() {
		if (!analyzer.IsPortOpen()) {
			return;
		}

		if (!bootloaderMode) {
			if (analyzer.IsNotGenerator(false)) {
				if (analyzer.IsUnlocked()) {
					edition = ProductEdition.SA_AUDIOPRO;
				} else if (analyzer.SupportsOptions()) {
					edition = ProductEdition.SA_PLUS;
				} else {
					edition = ProductEdition.SA_STANDARD;
				}
			} else {
				edition = ProductEdition.GENERATOR;
			}
		} else {
			if (FirmwareUpdater.IsStatusZero() || FirmwareUpdater.IsStatusEight()) {
				edition = ProductEdition.SA_PLUS;
			} else if (FirmwareUpdater.IsStatusTwo()) {
				edition = ProductEdition.SA_AUDIOPRO;
			} else if (isAnalyzerSelected) {
				edition = ProductEdition.SA_STANDARD;
			} else if (!isAnalyzerSelected) {
				edition = ProductEdition.GENERATOR;
			}

			showProgressPending = true;
		}
	}

	/// <summary>
	/// Runs the device and firmware checks once per reset of validated and reports the result in
	/// statusLabel. An offline file is checked first with LoadOfflineFile. Then, unless IsBlocked() holds, an empty
	/// firmwareData set is filled by LoadCatalogue for this edition and serial. A failed check outside
	/// offline mode hides Next. Outside LICENSE mode, IsUpgradeAvailable() decides between loading firmware and
	/// showing a red notice. Exceptions are logged, and validated stays true.
	/// </summary>
	private void ValidateDevice() {
		if (validated)
			return;

		validated = true;
		var isValid = true;

		try {
			System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
			// In bootloader mode the serial passed to LoadCatalogue is this fixed lookup string, and the
			// detail labels are not refreshed.
			string serialNumber = StringLookup.GetString(-1377278332);
			if (!bootloaderMode) {
				ShowDeviceDetails(false);
				serialNumber = analyzer.GetSerialNumber();
			}

			statusLabel.Text = UiResources.fxj();
			statusLabel.ForeColor = System.Drawing.Color.Blue;

			// AppPaths.Assets.Message carries a message from LoadOfflineFile. It is logged and cleared so the
			// check at the end of the method does not log it twice.
			if (AppPaths.NeedsOfflineFile() && !string.IsNullOrEmpty(offlineFilePath)) {
				isValid = AppPaths.LoadOfflineFile(offlineFilePath);
				if (!string.IsNullOrEmpty(AppPaths.Assets.Message)) {
					Log(AppPaths.Assets.Message);
					AppPaths.Assets.Message = string.Empty;
				}

				if (isValid)
					CheckFirmwareStatus();
			}

			if (!AppPaths.IsBlocked()) {
				// Only an empty set is fetched; a populated set or a null set is never fetched
				// here.
				if (HasNoFirmwareData() && isValid)
					isValid = AppPaths.LoadCatalogue(firmwareData, GetEditionKey(), serialNumber);

				if (!isValid && !AppPaths.NeedsOfflineFile()) {
					statusLabel.Text = UiResources.fwd() + System.Environment.NewLine + UiResources.fwp();
					statusLabel.ForeColor = System.Drawing.Color.DarkRed;
					nextButton.Visible = false;
					Log(StringLookup.GetString(-1377279292) + statusLabel.Text);
				} else if (startMode != StartMode.LICENSE) {
					if (!AppPaths.IsUpgradeAvailable()) {
						if (AppPaths.NeedsOfflineFile()) {
							statusLabel.Text = UiResources.fwn();
							validated = false; // Flag that we want to enter this code on return if needed.
						} else {
							statusLabel.Text = UiResources.fwj();
							nextButton.Visible = false;
						}

						statusLabel.ForeColor = System.Drawing.Color.DarkRed;
					} else {
						LoadFirmware();
					}
				}
			}

			if (!string.IsNullOrEmpty(AppPaths.Assets.Message)) {
				Log(AppPaths.Assets.Message);
			}
		} catch (System.Exception ex) {
			Log(StringLookup.GetString(-1377278277) + ex);
		} finally {
			System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
		}
	}

	/// <summary>
	/// Stacks the connection page from the top: title, picture, port label, then the select and
	/// rescan buttons 5 px either side of the centre. Below them come the speed label and the two
	/// speed radios, each under one of those buttons.
	/// </summary>
	private void LayoutConnection() {
		connectionTitleLabel.Location = new System.Drawing.Point(CenterX(connectionTitleLabel.Width), 20);
		connectionPicture.Location = new System.Drawing.Point(CenterX(connectionPicture.Width), connectionTitleLabel.Bottom + 5);
		portLabel.Location = new System.Drawing.Point(5, connectionPicture.Bottom + 5);
		selectPortButton.Location = new System.Drawing.Point(welcomeGroup.Width / 2 - selectPortButton.Width - 5, portLabel.Bottom + 10);
		rescanButton.Location = new System.Drawing.Point(welcomeGroup.Width / 2 + 5, selectPortButton.Location.Y);
		baudLabel.Location = new System.Drawing.Point(5, selectPortButton.Bottom + 10);
		fastSpeedRadio.Location = new System.Drawing.Point(selectPortButton.Location.X, baudLabel.Bottom + 10);
		slowSpeedRadio.Location = new System.Drawing.Point(rescanButton.Location.X, baudLabel.Bottom + 10);
	}

	/// <summary>
	/// Reads the port back out of portLabel by removing the fxa() prefix that UpdatePortLabel and
	/// the port picker write. A label containing fwm() means no port was found, so it warns and
	/// returns false. Any port for which IsPortOpen() is true is closed first. ApplySpeedSelection sets
	/// baudRate from the radios before TryConnect uses it.
	/// </summary>
	private bool ConnectSelectedPort() {
		bool flag = false;
		if (analyzer.IsPortOpen()) {
			analyzer.ClosePort(true);
		}

		if (!portLabel.Text.Contains(UiResources.fwm())) {
			portName = portLabel.Text.Replace(UiResources.fxa(), string.Empty);
		} else {
			ShowMessage(StringLookup.GetString(-1377278246), this, AppPaths.MessageFlags.Exclamation, StringLookup.GetString(-1377278211), System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.None, false, System.Windows.Forms.MessageBoxDefaultButton.Button2);
			return false;
		}

		ApplySpeedSelection();
		if (TryConnect(portName, baudRate)) {
			Log(StringLookup.GetString(-1377278187) + portName + StringLookup.GetString(-1377278306) + baudRate + StringLookup.GetString(-1377278207));
			flag = true;
		}

		return flag;
	}

	/// <summary>
	/// Opens the port and polls for a model up to 50 times, 100 ms apart, skipping the loop in
	/// bootloader mode. On the welcome page a failure (50 tries or IsPortOpen() false) is only logged, and
	/// GoNext falls back to the connection page. Elsewhere a true answer to the failure prompt
	/// turns on bootloaderMode. The slow-speed branch returns false even after a good open,
	/// offering bootloader mode instead.
	/// </summary>
	private bool TryConnect(string port, int baud) {
		bool result = false;
		System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
		try {
			Log(StringLookup.GetString(-1377279331) + port + StringLookup.GetString(-1377279307) + baud);
			analyzer.OpenPort(port, baud, false, false);
			var num = 0;
			string reply = string.Empty;
			while (analyzer.GetDetectedModel() == TraceData.DeviceModel.MODEL_NONE && num < 50 && !bootloaderMode) {
				analyzer.ReadResponse(true, out reply);
				num++;
				System.Threading.Thread.Sleep(100);
			}
			System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
			if (num >= 50 || !analyzer.IsPortOpen()) {
				string text = StringLookup.GetString(-1377279328) + port + System.Environment.NewLine + StringLookup.GetString(-1377278156) + System.Environment.NewLine + StringLookup.GetString(-1377278134) + System.Environment.NewLine + System.Environment.NewLine + StringLookup.GetString(-1377278103) + System.Environment.NewLine + StringLookup.GetString(-1377278042) + baud + StringLookup.GetString(-1377277998) + System.Environment.NewLine + StringLookup.GetString(-1377278009) + System.Environment.NewLine + System.Environment.NewLine + StringLookup.GetString(-1377277974);
				Log(text);
				if (currentStep != WizardStep.WELCOME) {
					if (ShowMessage(text, this, AppPaths.MessageFlags.Error, StringLookup.GetString(-1377279242), System.Windows.Forms.MessageBoxButtons.YesNo, System.Windows.Forms.MessageBoxIcon.None, false, System.Windows.Forms.MessageBoxDefaultButton.Button2)) {
						bootloaderMode = true;
						Log(StringLookup.GetString(-1377278888));
					} else {
						selectPortButton.Enabled = true;
						rescanButton.Enabled = true;
					}
				}
			} else if (baud == 2400) {
				if (ShowMessage(UiResources.fwf(), this, AppPaths.MessageFlags.Question, StringLookup.GetString(-1377278822), System.Windows.Forms.MessageBoxButtons.OKCancel, System.Windows.Forms.MessageBoxIcon.None, false, System.Windows.Forms.MessageBoxDefaultButton.Button2)) {
					bootloaderMode = true;
					Log(StringLookup.GetString(-1377278798));
				}
			} else {
				result = analyzer.IsPortOpen();
			}
		} catch (System.Exception ex) {
			LogException(ex);
		} finally {
			System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
		}

		return result;
	}

	/// <summary>
	/// Maps the edition to a lookup key for LoadCatalogue. A null analyzer gives an empty string. Because it
	/// calls DetectEdition, it can set showProgressPending in bootloader mode.
	/// </summary>
	private string GetEditionKey() {
		string result = string.Empty;
		if (analyzer == null) {
			return result;
		}

		DetectEdition();
		switch (edition) {
			case ProductEdition.SA_STANDARD: {
				result = StringLookup.GetString(-1377278776);
				break;
			}
			case ProductEdition.SA_PLUS: {
				result = StringLookup.GetString(-1377278723);
				break;
			}
			case ProductEdition.SA_AUDIOPRO: {
				result = StringLookup.GetString(-1377278742);
				break;
			}
			case ProductEdition.GENERATOR: {
				result = StringLookup.GetString(-1377278695);
				break;
			}
			default: {
				Log(StringLookup.GetString(-1377279453));
				break;
			}
		}

		return result;
	}

	/// <summary>
	/// Reads the radios into baudRate: fast gives 500000, and slow gives 2400 after a one-time
	/// warning. The title swaps one substring for the other in each direction, so repeated calls
	/// leave a single form of it. The radio images show which speed is active.
	/// </summary>
	private void ApplySpeedSelection() {
		if (fastSpeedRadio.Checked) {
			connectionTitleLabel.Text = connectionTitleLabel.Text.Replace(StringLookup.GetString(-1377278709), StringLookup.GetString(-1377278671));
			baudRate = 500000;
			connectionPicture.Image = UiResources.fvb();
			fastSpeedRadio.Image = UiResources.ftw();
			slowSpeedRadio.Image = UiResources.fuc();
		} else {
			connectionTitleLabel.Text = connectionTitleLabel.Text.Replace(StringLookup.GetString(-1377278671), StringLookup.GetString(-1377278709));
			if (firstSlowWarning) {
				firstSlowWarning = false;
				ShowMessage(StringLookup.GetString(-1377278681) + System.Environment.NewLine + StringLookup.GetString(-1377278647) + System.Environment.NewLine + System.Environment.NewLine + StringLookup.GetString(-1377278521), this, AppPaths.MessageFlags.Error, StringLookup.GetString(-1377281519), System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.None, false, System.Windows.Forms.MessageBoxDefaultButton.Button2);
			}

			baudRate = 2400;
			connectionPicture.Image = UiResources.fvc();
			fastSpeedRadio.Image = UiResources.ftx();
			slowSpeedRadio.Image = UiResources.fub();
		}

		baudLabel.Text = UiResources.fwz() + baudRate;
	}

	/// <summary>
	/// Shows the first scanned port, or the fwm() text when there is none; ConnectSelectedPort
	/// relies on that text. Next and the picker button are enabled only when a port exists. silent
	/// suppresses the warning, as the rescan button uses it.
	/// </summary>
	private void UpdatePortLabel(bool silent) {
		try {
			bool flag = false;
			if (analyzer.GetPortNames() != null && analyzer.GetPortNames().Length >= 1) {
				portLabel.Text = UiResources.fxa() + analyzer.GetPortNames()[0];
				flag = true;
			}

			if (!flag) {
				portLabel.Text = UiResources.fxa() + UiResources.fwm();
				if (!silent) {
					ShowMessage(StringLookup.GetString(-1377281477), this, AppPaths.MessageFlags.Error, StringLookup.GetString(-1377281519), System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.None, false, System.Windows.Forms.MessageBoxDefaultButton.Button2);
				}
			}

			selectPortButton.Enabled = flag;
			nextButton.Enabled = flag;
		} catch (System.Exception ex) {
			Log(StringLookup.GetString(-1377279292) + ex);
		}
	}

	/// <summary>
	/// Rescans and refreshes the port label without a warning dialog.
	/// </summary>
	private void OnRescanClick(object sender, System.EventArgs e) {
		try {
			Log(StringLookup.GetString(-1377281439));
			analyzer.ScanPorts(true);
			UpdatePortLabel(true);
		} catch (System.Exception ex) {
			Log(StringLookup.GetString(-1377279292) + ex);
		}
	}

	/// <summary>
	/// Wired only to fastSpeedRadio.CheckedChanged. That covers both directions, because the two
	/// radios share connectionGroup and checking one unchecks the other.
	/// </summary>
	private void OnSpeedChanged(object sender, System.EventArgs e) {
		try {
			ApplySpeedSelection();
		} catch (System.Exception ex) {
			Log(StringLookup.GetString(-1377279292) + ex);
		}
	}

	/// <summary>
	/// Fills the device page from the analyzer. With afterUpgrade false it adds an extra title line
	/// and refreshes deviceSerial and the version label; ShowResults passes true and writes those
	/// itself. The reply label hides when the reply is empty, and the expansion labels hide when
	/// GetExpansionModelText() equals fwl(). The mainboard and expansion detail lines are blank when their name is
	/// empty.
	/// </summary>
	private void ShowDeviceDetails(bool afterUpgrade) {
		string text = string.Empty;
		if (!afterUpgrade) {
			text = UiResources.fvs() + System.Environment.NewLine;
		}

		text += UiResources.fwr();
		DetectEdition();
		switch (edition) {
			case ProductEdition.SA_STANDARD: {
				text += UiResources.fxf();
				break;
			}
			case ProductEdition.SA_PLUS: {
				text += UiResources.fxd();
				break;
			}
			case ProductEdition.SA_AUDIOPRO: {
				text += UiResources.fxe();
				break;
			}
			case ProductEdition.GENERATOR: {
				text += UiResources.fxc();
				break;
			}
			default: {
				Log(StringLookup.GetString(-1377281401) + edition);
				break;
			}
		}

		deviceTitleLabel.Text = text;
		if (!afterUpgrade) {
			deviceSerial = analyzer.GetSerialNumber().TrimStart('0');
			versionLabel.Text = UiResources.fvu() + deviceSerial;
		}

		deviceNameLabel.Text = UiResources.fws() + analyzer.GetModelDescription();
		string reply = analyzer.GetReply();
		replyLabel.Text = UiResources.fvv() + reply;
		replyLabel.Visible = !string.IsNullOrEmpty(reply);
		modelLabel.Text = UiResources.fwg() + analyzer.GetMainModelText();
		if (string.IsNullOrEmpty(analyzer.GetMainboardSerial())) {
			mainboardLabel.Text = string.Empty;
		} else {
			mainboardLabel.Text = UiResources.fwh() + analyzer.GetMainboardSerial() + StringLookup.GetString(-1377277305) + analyzer.GetSerialSuffix(false) + StringLookup.GetString(-1377288293);
		}

		string expansionText = analyzer.GetExpansionModelText();
		expansionLabel.Visible = expansionText != UiResources.fwl();
		expansionDetailLabel.Visible = expansionText != UiResources.fwl();
		expansionLabel.Text = UiResources.fwa() + expansionText;
		if (string.IsNullOrEmpty(analyzer.GetMainSerial())) {
			expansionDetailLabel.Text = string.Empty;
		} else {
			expansionDetailLabel.Text = UiResources.fwb() + analyzer.GetMainSerial() + StringLookup.GetString(-1377277305) + analyzer.GetSerialSuffix(true) + StringLookup.GetString(-1377288293);
		}

		deviceTitleLabel.Location = new System.Drawing.Point(CenterX(deviceTitleLabel.Width), 20);
		deviceNameLabel.Location = new System.Drawing.Point(CenterX(deviceNameLabel.Width), deviceTitleLabel.Bottom + 20);
	}

	/// <summary>
	/// Shared by both download buttons. Writes the bytes in Assets.Document to a file in the folder
	/// named by the first environment variable, or by the second when the first is empty, or the
	/// temporary folder when both are unset, then opens the file through the shell. With no bytes
	/// it only logs.
	/// </summary>
	private void OnDownloadClick(object sender, System.EventArgs e) {
		try {
			string empty = string.Empty;
			empty = System.Environment.GetEnvironmentVariable(StringLookup.GetString(-1377281372));
			if (string.IsNullOrEmpty(empty)) {
				empty = System.Environment.GetEnvironmentVariable(StringLookup.GetString(-1377281365));
			}

			if (string.IsNullOrEmpty(empty)) {
				empty = System.IO.Path.GetTempPath();
			}

			string text = System.IO.Path.Combine(empty, StringLookup.GetString(-1377281327));
			if (AppPaths.Assets.Document != null && AppPaths.Assets.Document.Length != 0) {
				System.IO.File.WriteAllBytes(text, AppPaths.Assets.Document);
				System.Diagnostics.Process.Start(text);
			} else {
				Log(StringLookup.GetString(-1377281336));
			}
		} catch (System.Exception ex) {
			Log(StringLookup.GetString(-1377281263) + ex);
		}
	}

	/// <summary>
	/// Loads Assets.FirmwareImage into FirmwareUpdater once, keeping an image that is already verified. If
	/// verification fails, the status turns red and Next is hidden, so the wizard cannot go on to
	/// the upgrade.
	/// </summary>
	private void LoadFirmware() {
		if (FirmwareUpdater.IsVerified()) {
			return;
		}

		FirmwareUpdater.LoadImage(AppPaths.Assets.FirmwareImage, bootloaderMode);
		if (!FirmwareUpdater.IsVerified()) {
			statusLabel.Text = UiResources.fvo() + System.Environment.NewLine + UiResources.fvn();
			nextButton.Visible = false;
			statusLabel.ForeColor = System.Drawing.Color.Red;
			Log(StringLookup.GetString(-1377281246));
		}
	}

	/// <summary>
	/// Reads the notes and version from row 0 of the firmware data table. An empty table throws,
	/// and GoNext logs the exception; a DBNull version reads as empty. The notes radios show only when both
	/// texts exist; with only full notes, those are shown instead. It also tags Back so OnBackClick
	/// returns to the device page.
	/// </summary>
	private void LoadUpgradeInfo() {
		backButton.Image = UiResources.fto();
		backButton.Tag = StringLookup.GetString(-1377278338);
		System.Data.DataRow dataRow = firmwareData.Tables[StringLookup.GetString(-1377281201)].Rows[0];
		if (dataRow[StringLookup.GetString(-1377281154)] != System.DBNull.Value && !string.IsNullOrEmpty((string)dataRow[StringLookup.GetString(-1377281154)])) {
			fullNotes = AppPaths.DecodeMessage((string)dataRow[StringLookup.GetString(-1377281154)]);
		} else {
			Log(StringLookup.GetString(-1377281169));
		}

		if (dataRow[StringLookup.GetString(-1377281101)] != System.DBNull.Value && !string.IsNullOrEmpty((string)dataRow[StringLookup.GetString(-1377281101)])) {
			latestNotes = AppPaths.DecodeMessage((string)dataRow[StringLookup.GetString(-1377281101)]);
		} else {
			Log(StringLookup.GetString(-1377281106));
		}

		notesTextBox.Text = latestNotes;
		availableVersion = dataRow[StringLookup.GetString(-1377281040)].ToString();
		DetectEdition();
		switch (edition) {
			case ProductEdition.SA_STANDARD: {
				upgradeTitleLabel.Text = UiResources.fwv();
				break;
			}
			case ProductEdition.SA_PLUS: {
				upgradeTitleLabel.Text = UiResources.fwu();
				break;
			}
			case ProductEdition.SA_AUDIOPRO: {
				upgradeTitleLabel.Text = UiResources.fww();
				break;
			}
			case ProductEdition.GENERATOR: {
				upgradeTitleLabel.Text = UiResources.fwt();
				break;
			}
			default: {
				Log(StringLookup.GetString(-1377279453));
				break;
			}
		}

		upgradeTitleLabel.Text += availableVersion.TrimStart('0');
		upgradeTitleLabel.Location = new System.Drawing.Point(CenterX(upgradeTitleLabel.Width), 20);
		firmwarePicture.Image = AppPaths.Assets.Picture;
		if (string.IsNullOrEmpty(fullNotes)) {
			fullNotesRadio.Visible = false;
			latestNotesRadio.Visible = false;
		} else if (string.IsNullOrEmpty(latestNotes)) {
			notesTextBox.Text = fullNotes;
			fullNotesRadio.Visible = false;
			latestNotesRadio.Visible = false;
		}

		firmwarePicture.Size = new System.Drawing.Size(330, 220);
		firmwarePicture.Location = new System.Drawing.Point(5, upgradeTitleLabel.Bottom + 10);
		// Centres the radios in the space right of the 330-px picture. On a 530-px page: 335 +
		// (530 - 335) / 2 - 61 = 371.
		latestNotesRadio.Location = new System.Drawing.Point(firmwarePicture.Right + (upgradeInfoGroup.Width - firmwarePicture.Right) / 2 - latestNotesRadio.Width / 2, firmwarePicture.Top);
		fullNotesRadio.Location = new System.Drawing.Point(latestNotesRadio.Location.X, latestNotesRadio.Bottom + 10);
		notesTextBox.Location = new System.Drawing.Point(5, firmwarePicture.Bottom + 10);
		notesTextBox.Size = new System.Drawing.Size(upgradeInfoGroup.Width - 10, upgradeInfoGroup.Height - firmwarePicture.Bottom - 20);
		downloadNotesButton.Location = new System.Drawing.Point(latestNotesRadio.Left, firmwarePicture.Bottom - downloadNotesButton.Height);
	}

	/// <summary>
	/// Shared by both notes radios. The image pair marks which notes are showing.
	/// </summary>
	private void OnNotesRadioClick(object sender, System.EventArgs e) {
		if (latestNotesRadio.Checked) {
			notesTextBox.Text = latestNotes;
			latestNotesRadio.Image = UiResources.fud();
			fullNotesRadio.Image = UiResources.ftq();
		} else {
			notesTextBox.Text = fullNotes;
			latestNotesRadio.Image = UiResources.fue();
			fullNotesRadio.Image = UiResources.ftp();
		}
	}

	/// <summary>
	/// Opens the firmware picture in a modal viewer, which is disposed on return.
	/// </summary>
	private void OnPictureClick(object sender, System.EventArgs e) {
		if (firmwarePicture.Image != null) {
			using (ImageViewerDialog viewer = new ImageViewerDialog(firmwarePicture.Image)) {
				viewer.ShowDialog(this);
			}
		}
	}

	/// <summary>
	/// Swaps the picture panel for the progress panel and disables Help and Back. The timer
	/// re-enables them when the upgrade finishes.
	/// </summary>
	private void ShowProgressPanel() {
		System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
		progressImagePanel.Visible = false;
		helpButton.Enabled = false;
		backButton.Enabled = false;
		progressStatusLabel.Text = UiResources.fxv();
		progressWarningLabel.Location = new System.Drawing.Point(CenterX(progressWarningLabel.Width), 10);
		progressBar.Visible = true;
		progressStatusLabel.Visible = true;
		progressLogTextBox.Focus();
		progressPanel.Visible = true;
	}

	/// <summary>
	/// Handles FirmwareUpdater progress. It ignores events while bootloaderMode is set, which the
	/// timer clears once an image is verified. It shows the progress panel once, copies the status
	/// and report text, sets the bar, and turns the status red when the text contains a marker
	/// string. Application.DoEvents lets the page repaint inside the event; because canPoll is
	/// false during it when an image is verified, a tick delivered by that nested loop does not
	/// poll.
	/// </summary>
	private void OnProgressChanged(object sender, System.EventArgs e) {
		if (bootloaderMode) {
			return;
		}

		canPoll = !FirmwareUpdater.IsVerified();
		if (showProgressPending) {
			showProgressPending = false;
			ShowProgressPanel();
		}

		string text = FirmwareUpdater.TakeLog();
		string value = FirmwareUpdater.TakeReport();
		// ProgressBar.Value throws outside Minimum..Maximum, so GetProgressPercent must stay in
		// that range.
		progressBar.Value = FirmwareUpdater.GetProgressPercent();
		if (!string.IsNullOrEmpty(text)) {
			progressStatusLabel.Text = text;
			progressStatusLabel.Location = new System.Drawing.Point(CenterX(progressStatusLabel.Width), progressStatusLabel.Location.Y);
			if (text.Contains(StringLookup.GetString(-1377281042))) {
				progressStatusLabel.ForeColor = System.Drawing.Color.Red;
				System.Windows.Forms.Label label = progressStatusLabel;
				label.Text = label.Text + System.Environment.NewLine + UiResources.fwq();
				System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
			}
		}

		if (!string.IsNullOrEmpty(value)) {
			progressLogTextBox.AppendText(value);
		}

		System.Windows.Forms.Application.DoEvents();
		canPoll = true;
	}

	private void OnOfflineLinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e) {
		AppPaths.ShowNotice(StringLookup.GetString(-1377282029) + offlineLinkLabel.Text, this, StringLookup.GetString(-1377279728), false);
	}

	/// <summary>
	/// Opens the port for the bootloader only when IsPortOpen() is false; otherwise it warns and returns
	/// false. MANUAL mode takes the port from a fresh scan and refuses more than one port. Other
	/// modes reuse portName from earlier pages. Success is judged by IsPortOpen() after OpenPort, without
	/// polling for a model.
	/// </summary>
	private bool ConnectBootloader() {
		bool result = false;
		try {
			System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
			if (!analyzer.IsPortOpen()) {
				analyzer.SetAutoScale(false);
				analyzer.ScanPorts(true);
				if (analyzer.GetPortNames() != null && analyzer.GetPortNames().Length != 0) {
					if (startMode == StartMode.MANUAL) {
						if (analyzer.GetPortNames().Length > 1) {
							ShowMessage(StringLookup.GetString(-1377282004), this, AppPaths.MessageFlags.Error, StringLookup.GetString(-1377281519), System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.None, false, System.Windows.Forms.MessageBoxDefaultButton.Button2);
							return false;
						}

						portName = analyzer.GetPortNames()[0].ToString();
					}

					analyzer.OpenPort(portName, baudRate, false, false);
					System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
					if (analyzer.IsPortOpen()) {
						Log(StringLookup.GetString(-1377278187) + portName + StringLookup.GetString(-1377278306) + baudRate + StringLookup.GetString(-1377278207));
						result = true;
					} else {
						ShowMessage(StringLookup.GetString(-1377281975) + portName + StringLookup.GetString(-1377278306) + baudRate + StringLookup.GetString(-1377278207), this, AppPaths.MessageFlags.Error, StringLookup.GetString(-1377281519), System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.None, false, System.Windows.Forms.MessageBoxDefaultButton.Button2);
					}
				} else {
					ShowMessage(StringLookup.GetString(-1377281938), this, AppPaths.MessageFlags.Exclamation, StringLookup.GetString(-1377281519), System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.None, false, System.Windows.Forms.MessageBoxDefaultButton.Button2);
				}
			} else {
				ShowMessage(StringLookup.GetString(-1377281827), this, AppPaths.MessageFlags.Error, StringLookup.GetString(-1377281519), System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.None, false, System.Windows.Forms.MessageBoxDefaultButton.Button2);
			}
		} catch (System.Exception ex) {
			LogException(ex);
		} finally {
			System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
		}

		return result;
	}

	private void OnDeviceTypeChanged(object sender, System.EventArgs e) {
		try {
			UpdateDeviceTypeImages();
		} catch (System.Exception ex) {
			LogException(ex);
		}
	}

	/// <summary>
	/// Stores the radio choice for DetectEdition and ConfirmDeviceMode, and picks the bootloader
	/// picture for that device type and speed.
	/// </summary>
	private void UpdateDeviceTypeImages() {
		isAnalyzerSelected = analyzerRadio.Checked;
		if (isAnalyzerSelected) {
			analyzerRadio.Image = UiResources.ftm();
			generatorRadio.Image = UiResources.ftu();
			if (baudRate == 500000) {
				bootloaderPicture.Image = UiResources.fvd();
			} else {
				bootloaderPicture.Image = UiResources.fve();
			}
		} else {
			analyzerRadio.Image = UiResources.ftn();
			generatorRadio.Image = UiResources.ftt();
			if (baudRate == 500000) {
				bootloaderPicture.Image = UiResources.fut();
			} else {
				bootloaderPicture.Image = UiResources.fuu();
			}
		}
	}

	/// <summary>
	/// Any analyzer update while the bootloader page waits with Next disabled clears portReady,
	/// which makes the timer rescan.
	/// </summary>
	private void OnAnalyzerUpdated(object sender, System.EventArgs e) {
		if (currentStep == WizardStep.MANUAL_BOOTLOADER && bootloaderMode && !nextButton.Enabled) {
			portReady = false;
		}
	}

	/// <summary>
	/// Asks the user to confirm the analyzer/generator choice. Only OK counts, and a cancel is
	/// logged together with the chosen type.
	/// </summary>
	private bool ConfirmDeviceMode() {
		bool result = false;
		try {
			using (ModeSelectionDialog dialog = new ModeSelectionDialog(isAnalyzerSelected)) {
				result = (dialog.ShowDialog() == System.Windows.Forms.DialogResult.OK);
				if (!result) {
					Log(StringLookup.GetString(-1377281737) + (isAnalyzerSelected ? StringLookup.GetString(-1377281720) : StringLookup.GetString(-1377281704)));
				}
			}
		} catch (System.Exception ex) {
			Log(StringLookup.GetString(-1377281669) + ex);
		}
		return result;
	}

	private void OnPurchaseClick(object sender, System.EventArgs e) {
		AppPaths.ShowPurchaseHelp(this);
	}

	/// <summary>
	/// Lists options from six bits of GetOptionFlags(), 128 down to 4, each set bit appending one text. For
	/// example, GetOptionFlags() = 192 sets bits 128 and 64, so the first two texts are listed. Zero shows
	/// fwk() instead. A value with only bits 2 or 1 set gives the heading with nothing under it.
	/// </summary>
	private void UpdateOptionsLabel() {
		if (analyzer.GetOptionFlags() != 0) {
			string text = ((analyzer.GetOptionFlags() & 128) != 0 ? (StringLookup.GetString(-1377281660)) : string.Empty) + ((analyzer.GetOptionFlags() & 64) != 0 ? (StringLookup.GetString(-1377281609)) : string.Empty) + ((analyzer.GetOptionFlags() & 32) != 0 ? (StringLookup.GetString(-1377281625)) : string.Empty) + ((analyzer.GetOptionFlags() & 16) != 0 ? (StringLookup.GetString(-1377281577)) : string.Empty) + ((analyzer.GetOptionFlags() & 8) != 0 ? (StringLookup.GetString(-1377281593)) : string.Empty) + ((analyzer.GetOptionFlags() & 4) != 0 ? (StringLookup.GetString(-1377281545)) : string.Empty);
			text = text.Trim();
			optionsLabel.Text = UiResources.fvp() + System.Environment.NewLine + text;
		} else {
			optionsLabel.Text = UiResources.fwk();
		}
	}

	/// <summary>
	/// Activates a 24-character key. The machine code and key go to
	/// DiagnosticReporter.TransformStreamKeyed, and the answer must decode as ASCII to exactly the
	/// machine code. On a match, devices passing IsSerialAtLeast(3.19) get command sequences around
	/// the work. Devices with SupportsOptions(), passing 3.25 and having a GetMainboardSerial() value, also get Unlock() with a
	/// code derived from the key. Returns true only when every step succeeds; any exception returns
	/// false.
	/// </summary>
	private bool ActivateLicense() {
		bool flag = true;
		try {
			string text = licenseKeyTextBox.Text.Trim().ToUpper();
			string propertyCode = text.Replace(StringLookup.GetString(-1377277792), string.Empty);
			string text2 = machineCodeTextBox.Text;
			string text3 = text2 + StringLookup.GetString(-1377281561) + text + StringLookup.GetString(-1377281553);
			Log(StringLookup.GetString(-1377280495) + text3);
			// flag2 decides whether the four-command sequences are sent. Each has 500 ms pauses,
			// so a sequence takes about 2 s.
			bool flag2 = analyzer.IsSerialAtLeast(3.19);
			System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
			System.IO.MemoryStream ms = null;
			using (ProgressDialog progress = new ProgressDialog()) {
				progress.SetStepTime(1);
				progress.Location = new System.Drawing.Point(Location.X + 100, Location.Y + 100);
				progress.Show(this);
				System.Threading.Thread.Sleep(100);
				System.Windows.Forms.Application.DoEvents();
				// A false return picks one of two messages, depending on whether TakeResult
				// reports STATUS_NOT_AUTHORIZED.
				if (!DiagnosticReporter.TransformStreamKeyed(null, out ms, text3, false, false, true, false))
				{
					progress.Hide();
					string text4;
					if (DiagnosticReporter.TakeResult() == DiagnosticReporter.StoreResult.STATUS_NOT_AUTHORIZED) {
						text4 = StringLookup.GetString(-1377280500);
						ShowMessage(text4, this, AppPaths.MessageFlags.Error, StringLookup.GetString(-1377280376), System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand, false, System.Windows.Forms.MessageBoxDefaultButton.Button2);
					} else {
						text4 = StringLookup.GetString(-1377280337);
						ShowMessage(text4, this, AppPaths.MessageFlags.Error, StringLookup.GetString(-1377280178), System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand, false, System.Windows.Forms.MessageBoxDefaultButton.Button2);
					}

					Log(text4);
					flag = false;
				}
			}

			if (flag) {
				busyIndicator.SetBusy(this, true);
				// The reply must equal the machine code shown on the page. A mismatch produces
				// this message and then the one in the else branch below.
				if (System.Text.Encoding.ASCII.GetString(ms.ToArray()) != text2) {
					flag = false;
					string text5 = StringLookup.GetString(-1377280153);
					Log(StringLookup.GetString(-1377280034) + text5);
					ShowMessage(text5, this, AppPaths.MessageFlags.Error, Localizer.Translate(StringLookup.GetString(-1377280054)), System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand, false, System.Windows.Forms.MessageBoxDefaultButton.Button2);
				}

				if (flag) {
					System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
					if (flag2) {
						analyzer.SendCommand(StringLookup.GetString(-1377280026));
						System.Threading.Thread.Sleep(500);
						analyzer.SendCommand(StringLookup.GetString(-1377280017));
						System.Threading.Thread.Sleep(500);
						analyzer.SendCommand(StringLookup.GetString(-1377281018));
						System.Threading.Thread.Sleep(500);
						analyzer.SendCommand(StringLookup.GetString(-1377280964));
						System.Threading.Thread.Sleep(500);
					}

					if (analyzer.SupportsOptions() && analyzer.IsSerialAtLeast(3.25) && !string.IsNullOrEmpty(analyzer.GetMainboardSerial())) {
						string text6 = AppPaths.ToHex(CryptoUtil.hfa(propertyCode));
						Log(StringLookup.GetString(-1377280942) + text6);
						System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
						// Only a 20-character derived code goes to Unlock(); any other length fails
						// the activation.
						if (text6.Length == 20) {
							flag = analyzer.Unlock(CryptoUtil.hfb(text6), CryptoUtil.hfb(CryptoUtil.hey()));
							if (flag) {
								string value = text2 + System.Environment.NewLine + System.DateTime.Now.ToString(StringLookup.GetString(-1377304219)) + System.Environment.NewLine + analyzer.GetMainboardSerial() + System.Environment.NewLine + analyzer.GetMainSerial();
								Log(StringLookup.GetString(-1377280908) + text6 + StringLookup.GetString(-1377280915) + value);
								// After Unlock() succeeds, a record of the machine code, the time,
								// GetMainboardSerial() and GetMainSerial() is sent through TransformStreamKeyed with
								// different flags. Its result is not checked.
								using (System.IO.MemoryStream stream = new System.IO.MemoryStream(System.Text.Encoding.ASCII.GetBytes(value))) {
									System.IO.MemoryStream ms2 = null;
									DiagnosticReporter.TransformStreamKeyed(stream, out ms2, text3, true, false, true, true);
								}

								analyzer.SendCommand(StringLookup.GetString(-1377280890));
								if (flag2) {
									analyzer.SendCommand(StringLookup.GetString(-1377280026));
									System.Threading.Thread.Sleep(500);
									analyzer.SendCommand(StringLookup.GetString(-1377280883));
									System.Threading.Thread.Sleep(500);
									analyzer.SendCommand(StringLookup.GetString(-1377280840));
									System.Threading.Thread.Sleep(500);
									analyzer.SendCommand(StringLookup.GetString(-1377280814));
									System.Threading.Thread.Sleep(500);
								}
							}
						} else {
							flag = false;
						}

						if (!flag) {
							Log(StringLookup.GetString(-1377280822));
						}
					}

					// A failed activation on a flag2 device gets a different closing sequence. The
					// & on two bools gives the same result as &&.
					if (!flag & flag2) {
						System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
						analyzer.SendCommand(StringLookup.GetString(-1377280026));
						System.Threading.Thread.Sleep(500);
						analyzer.SendCommand(StringLookup.GetString(-1377280883));
						System.Threading.Thread.Sleep(500);
						analyzer.SendCommand(StringLookup.GetString(-1377280740));
						System.Threading.Thread.Sleep(500);
						analyzer.SendCommand(StringLookup.GetString(-1377280716));
						System.Threading.Thread.Sleep(500);
					}
				} else {
					string text7 = StringLookup.GetString(-1377280734) + analyzer.GetModelDescription() + StringLookup.GetString(-1377280599) + analyzer.GetSerialNumber();
					Log(text7);
					busyIndicator.Restore();
					ShowMessage(text7, this, AppPaths.MessageFlags.Exclamation, StringLookup.GetString(-1377280568), System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand, false, System.Windows.Forms.MessageBoxDefaultButton.Button2);
					flag = false;
				}
			}

			busyIndicator.Restore();
			System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
			if (flag) {
				Log(StringLookup.GetString(-1377280533));
				ShowMessage(StringLookup.GetString(-1377283583), this, AppPaths.MessageFlags.Error, Localizer.Translate(StringLookup.GetString(-1377280054)), System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Asterisk, false, System.Windows.Forms.MessageBoxDefaultButton.Button2);
			} else {
				Log(StringLookup.GetString(-1377283499));
				ShowMessage(StringLookup.GetString(-1377283457), this, AppPaths.MessageFlags.Error, Localizer.Translate(StringLookup.GetString(-1377280054)), System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand, false, System.Windows.Forms.MessageBoxDefaultButton.Button2);
			}

			// Flag2 devices get one last command after the result message, whether activation
			// succeeded or failed.
			if (flag2) {
				analyzer.SendCommand(StringLookup.GetString(-1377283455));
			}
		} catch (System.Exception ex) {
			Log(StringLookup.GetString(-1377279292) + ex);
			flag = false;
		}

		return flag;
	}

	/// <summary>
	/// Requests a key for the 18-character code through DiagnosticReporter.ShowReportDialog. The
	/// subject is the code plus a timestamp, and the body joins the code, e-mail and machine code.
	/// Returns the dialog's result, or false with an error message when anything throws.
	/// </summary>
	private bool RequestLicense() {
		bool result = true;
		try {
			string text = licenseKeyTextBox.Text.ToUpper().Trim();
			string text2 = text + StringLookup.GetString(-1377281561) + System.DateTime.Now.ToString(StringLookup.GetString(-1377283415)) + StringLookup.GetString(-1377283389);
			Log(StringLookup.GetString(-1377283402) + text + StringLookup.GetString(-1377292599) + emailTextBox.Text + StringLookup.GetString(-1377292599) + machineCodeTextBox.Text);
			string text3 = text + StringLookup.GetString(-1377283424) + emailTextBox.Text + StringLookup.GetString(-1377283424) + machineCodeTextBox.Text + StringLookup.GetString(-1377283424);
			if (DiagnosticReporter.ShowReportDialog(text2, text3, this)) {
				Log(StringLookup.GetString(-1377283342) + text + StringLookup.GetString(-1377292599) + emailTextBox.Text + StringLookup.GetString(-1377292599) + machineCodeTextBox.Text);
				ShowMessage(StringLookup.GetString(-1377283351) + emailTextBox.Text + StringLookup.GetString(-1377283185), this, AppPaths.MessageFlags.Error, StringLookup.GetString(-1377284065), System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Asterisk, false, System.Windows.Forms.MessageBoxDefaultButton.Button2);
			} else {
				result = false;
				Log(StringLookup.GetString(-1377284048) + text + StringLookup.GetString(-1377292599) + emailTextBox.Text + StringLookup.GetString(-1377292599) + machineCodeTextBox.Text);
				ShowMessage(StringLookup.GetString(-1377284003), this, AppPaths.MessageFlags.Error, StringLookup.GetString(-1377283866), System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand, false, System.Windows.Forms.MessageBoxDefaultButton.Button2);
			}
		} catch (System.Exception ex) {
			Log(System.Environment.NewLine + ex);
			result = false;
			ShowMessage(StringLookup.GetString(-1377283838), this, AppPaths.MessageFlags.Error, ex.Message, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand, false, System.Windows.Forms.MessageBoxDefaultButton.Button2);
		}

		return result;
	}

	/// <summary>
	/// IsLicensingEnabled(), SupportsOptions() and HasMissingOptions() must all hold; a null analyzer is never licensable.
	/// </summary>
	private bool IsLicensable() {
		return analyzer != null && (AppPaths.IsLicensingEnabled() && analyzer.SupportsOptions() && analyzer.HasMissingOptions());
	}

	/// <summary>
	/// Removing the handler before adding it keeps exactly one Tick subscription however often this
	/// runs. Removing an absent handler does nothing, and delegates to the same method on the same
	/// form compare equal.
	/// </summary>
	private void StartTimer() {
		pollTimer.Interval = 50;
		pollTimer.Tick -= new System.EventHandler(OnTimerTick);
		pollTimer.Tick += new System.EventHandler(OnTimerTick);
		pollTimer.Enabled = true;
	}

	private void StopTimer() {
		pollTimer.Enabled = false;
	}

	/// <summary>
	/// Runs every 50 ms. After the finish it only polls. With a verified image it ends bootloader
	/// mode and polls unless the upgrade is finished or canPoll is false. In bootloader mode it
	/// polls, handles device matching and rescans ports until the expected port appears. Every tick
	/// also drains reporter and log messages.
	/// </summary>
	private void OnTimerTick(object sender, System.EventArgs e) {
		if (inTick) {
			return;
		}

		inTick = true;
		try {
			string empty = string.Empty;
			if (pollAfterFinish) {
				analyzer.ReadResponse(true, out empty);
			} else if (FirmwareUpdater.IsVerified()) {
				bootloaderMode = false;
				if (canPoll && !FirmwareUpdater.IsFinished()) {
					analyzer.ReadResponse(true, out empty);
				}

				// On finish, polling continues through pollAfterFinish. Next works only after a
				// completed upgrade and Back only after a failed one. Clearing closeWarning on
				// success drops the extra close text.
				if (FirmwareUpdater.IsFinished()) {
					System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
					canPoll = true;
					pollAfterFinish = true;
					progressWarningLabel.Visible = false;
					progressStatusLabel.Location = new System.Drawing.Point(CenterX(progressStatusLabel.Width), progressBar.Top / 2);
					backButton.Visible = !FirmwareUpdater.IsCompleted();
					nextButton.Enabled = FirmwareUpdater.IsCompleted();
					helpButton.Enabled = true;
					backButton.Enabled = true;
					closeWarning = (FirmwareUpdater.IsCompleted() ? string.Empty : closeWarning);
				}
			} else if (bootloaderMode) {
				analyzer.ReadResponse(true, out empty);
				System.Threading.Thread.Sleep(100);
				// For a matched device whose status is not two, eight or zero, DetectEdition falls
				// back to the radio choice, so the user confirms it once. The timer is stopped
				// while the dialog is open. A rejection resets the updater and rebuilds the
				// bootloader page.
				if (FirmwareUpdater.IsMatched() && !FirmwareUpdater.IsStatusTwo() && !FirmwareUpdater.IsStatusEight() && !FirmwareUpdater.IsStatusZero()) {
					if (!modeConfirmed) {
						StopTimer();
						if (ConfirmDeviceMode()) {
							modeConfirmed = true;
							StartTimer();
							ValidateDevice();
						} else {
							FirmwareUpdater.ResetState();
							ShowManualBootloader();
						}
					}
				} else if (FirmwareUpdater.IsMatched() && !modeConfirmed) {
					modeConfirmed = true;
					ValidateDevice();
				}

				// Rescans on the bootloader page. MANUAL mode needs exactly one port; other modes
				// need the earlier portName to reappear. ScanPorts gets true for the first five
				// scans (scanCount 0 to 4) and false from the sixth scan on.
				if (bootloaderMode && !portReady && !analyzer.IsPortOpen() && !nextButton.Enabled) {
					analyzer.ScanPorts(scanCount < 5);
					if (scanCount < 5) {
						scanCount++;
					}

					if (startMode == StartMode.MANUAL) {
						portReady = (analyzer.GetPortNames() != null && analyzer.GetPortNames().Length == 1);
					} else {
						portReady = (analyzer.GetPortNames() != null && System.Linq.Enumerable.Contains(analyzer.GetPortNames(), portName));
					}

					nextButton.Enabled = portReady;
				}
			}

			FlushReporterMessages();
			FlushLogs();
		} catch (System.Exception ex) {
			Log(StringLookup.GetString(-1377283795) + ex.Message);
		} finally {
			inTick = false;
		}
	}

	/// <summary>
	/// Bridges reporter and analyzer notices into Log. Argument types other than ValueEventArgs and
	/// LogEventArgs log an empty string.
	/// </summary>
	private void OnLogEvent(object sender, System.EventArgs e) {
		try {
			string text = string.Empty;
			if (e is ValueEventArgs<string>) {
				text = ((ValueEventArgs<string>)e).GetValue();
			} else if (e is LogEventArgs) {
				text = ((LogEventArgs)e).GetText();
			}

			Log(text);
		} catch (System.Exception ex) {
			LogException(ex);
		}
	}

	/// <summary>
	/// Asks the reporter to send with a dialog. On failure it queues the log file, flushes
	/// messages, warns unless verbose, waits 3 s, releases resources and calls Application.Exit,
	/// then returns false. On success it queues the log file, flushes messages and returns true.
	/// </summary>
	public bool TryInitialize() {
		if (!GetSecureStore().SendWithDialog(StringLookup.GetString(-1377283768), null, StringLookup.GetString(-1377283689))) {
			GetSecureStore().QueueFileForUpload(logFilePath, 0);
			FlushReporterMessages();
			if (!DiagnosticReporter.IsVerbose()) {
				AppPaths.ShowMessage(Localizer.Translate(StringLookup.GetString(-1377283704)), this, AppPaths.MessageFlags.Error, Localizer.Translate(StringLookup.GetString(-1377280054)), System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.None, false, System.Windows.Forms.MessageBoxDefaultButton.Button2);
			}

			System.Threading.Thread.Sleep(3000);
			Log(StringLookup.GetString(-1377283678));
			ReleaseResources();
			System.Windows.Forms.Application.Exit();
			return false;
		}

		GetSecureStore().QueueFileForUpload(logFilePath, 0);
		FlushReporterMessages();
		return true;
	}

	/// <summary>
	/// Drains the static DiagnosticReporter queue until it returns null or empty, logging each
	/// message.
	/// </summary>
	private void FlushReporterMessages() {
		try {
			bool flag = false;
			while (!flag) {
				string text = DiagnosticReporter.DequeueMessage();
				if (!string.IsNullOrEmpty(text)) {
					Log(StringLookup.GetString(-1377283642) + text + System.Environment.NewLine);
				} else {
					flag = true;
				}
			}
		} catch (System.Exception ex) {
			Log(ex.ToString());
		}
	}

	/// <summary>
	/// Moves pending text from AppLog.TakePending() and the analyzer's TakeLog into Log. It runs on every
	/// timer tick and on standalone close.
	/// </summary>
	private void FlushLogs() {
		try {
			string text = AppLog.TakePending();
			if (!string.IsNullOrEmpty(text)) {
				Log(text);
			}

			if (analyzer != null) {
				string analyzerLog = analyzer.TakeLog();
				if (!string.IsNullOrEmpty(analyzerLog)) {
					Log(analyzerLog);
				}
			}
		} catch (System.Exception ex) {
			Log(StringLookup.GetString(-1377283635) + ex);
		}
	}

	/// <summary>
	/// Adds without a lock: it combines handler with the current list and retries whenever
	/// CompareExchange shows another thread changed the field in between, so no concurrent add or
	/// remove is lost.
	/// </summary>
	public void AddLogListener(System.EventHandler handler) {
		System.EventHandler eventHandler = logListeners;
		while (true) {
			System.EventHandler eventHandler2 = eventHandler;
			System.EventHandler eventHandler3 = (System.EventHandler)System.Delegate.Combine(eventHandler2, handler);
			eventHandler = System.Threading.Interlocked.CompareExchange(ref logListeners, eventHandler3, eventHandler2);
			if ((object)eventHandler == eventHandler2) {
				break;
			}
		}
	}

	/// <summary>
	/// Uses the same retry loop as AddLogListener but removes one occurrence of handler. Removing a
	/// handler that is not present leaves the list unchanged.
	/// </summary>
	public void RemoveLogListener(System.EventHandler handler) {
		System.EventHandler eventHandler = logListeners;
		while (true) {
			System.EventHandler eventHandler2 = eventHandler;
			System.EventHandler eventHandler3 = (System.EventHandler)System.Delegate.Remove(eventHandler2, handler);
			eventHandler = System.Threading.Interlocked.CompareExchange(ref logListeners, eventHandler3, eventHandler2);
			if ((object)eventHandler == eventHandler2) {
				break;
			}
		}
	}

	/// <summary>
	/// Calls every listener synchronously on the caller's thread. With no listeners the message is
	/// dropped.
	/// </summary>
	private void RaiseLog(LogEventArgs args) {
		if (logListeners != null) {
			logListeners(this, args);
		}
	}

	private void Log(string message) {
		RaiseLog(new LogEventArgs(message));
	}

	/// <summary>
	/// Prefixes the exception text with the error marker that the other catch blocks in this form
	/// also use.
	/// </summary>
	private void LogException(System.Exception ex) {
		Log(StringLookup.GetString(-1377279292) + ex);
	}

	/// <summary>
	/// Runs once, and never in OFFLINE mode. Under a progress dialog it runs CheckStatus and, only if that
	/// succeeds, CheckToolUpdate, logging their messages. A failure outside offline mode closes the wizard;
	/// otherwise CheckFirmwareStatus runs.
	/// </summary>
	private void CheckOnline() {
		if (shownHandled) {
			return;
		}

		shownHandled = true;
		try {
			System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
			string text = string.Empty;
			bool flag = false;
			if (startMode != StartMode.OFFLINE) {
				ActiveControl = null;
				using (ProgressDialog progress = new ProgressDialog()) {
					progress.SetStepTime(1);
					progress.Show(this);
					System.Threading.Thread.Sleep(100);
					System.Windows.Forms.Application.DoEvents();
					flag = AppPaths.CheckStatus(out text);
					if (!string.IsNullOrEmpty(text)) {
						Log(text);
					}

					if (flag) {
						flag = AppPaths.CheckToolUpdate(out text);
						if (!string.IsNullOrEmpty(text)) {
							Log(text + System.Environment.NewLine);
						}
					}

					progress.Hide();
				}

				if (!flag && !AppPaths.NeedsOfflineFile()) {
					string message = StringLookup.GetString(-1377283603) + System.Environment.NewLine;
					Log(message);
					ShowMessage(message, this, AppPaths.MessageFlags.Error, StringLookup.GetString(-1377276242), System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.None, false, System.Windows.Forms.MessageBoxDefaultButton.Button2);
					nextButton.Visible = false;
					Close();
				} else {
					CheckFirmwareStatus();
				}
			}
		} catch (System.Exception ex) {
			LogException(ex);
		} finally {
			System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
		}
	}

	/// <summary>
	/// Logs both IsBlocked() and HasWarning() first. IsBlocked() shows the message and closes the form; HasWarning() only
	/// shows the message.
	/// </summary>
	private void CheckFirmwareStatus() {
		Log(StringLookup.GetString(-1377282515) + AppPaths.IsBlocked() + StringLookup.GetString(-1377282438) + AppPaths.HasWarning() + StringLookup.GetString(-1377288293));
		string text = StringLookup.GetString(-1377282414) + System.Environment.NewLine + StringLookup.GetString(-1377282338) + System.Environment.NewLine + System.Environment.NewLine + StringLookup.GetString(-1377282335) + GetContactText();
		if (AppPaths.IsBlocked()) {
			Log(StringLookup.GetString(-1377279292) + text);
			ShowMessage(text, this, AppPaths.MessageFlags.Error, StringLookup.GetString(-1377276242), System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.None, false, System.Windows.Forms.MessageBoxDefaultButton.Button2);
			nextButton.Visible = false;
			Close();
		} else if (AppPaths.HasWarning()) {
			Log(text);
			ShowMessage(text, this, AppPaths.MessageFlags.Error, StringLookup.GetString(-1377276242), System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.None, false, System.Windows.Forms.MessageBoxDefaultButton.Button2);
		}
	}

	private string GetContactText() {
		string text = string.Empty;
		return text + StringLookup.GetString(-1377282327);
	}

	/// <summary>
	/// Stops the busy indicator and disposes the analyzer, nulling both so a second call does
	/// nothing. Exceptions are swallowed so closing can go on.
	/// </summary>
	private void ReleaseResources() {
		try {
			if (busyIndicator != null) {
				busyIndicator.Restore();
				busyIndicator = null;
			}

			if (analyzer != null) {
				analyzer.Dispose();
				analyzer = null;
			}
		} catch {
		}
	}

	/// <summary>
	/// Returns the left offset that centres a control of the given width on a page, since all pages
	/// share welcomeGroup's width. For example, 530 and 122 give 204.
	/// </summary>
	private int CenterX(int width) {
		return (welcomeGroup.Width - width) / 2;
	}

	/// <summary>
	/// True only for a non-null set with no tables, which is how the standalone constructor leaves
	/// it.
	/// </summary>
	private bool HasNoFirmwareData() {
		return firmwareData != null && firmwareData.Tables.Count == 0;
	}

	/// <summary>
	/// Clears the focused control, then delegates to AppPaths.ShowMessage. Callers treat a true result as
	/// the positive answer and ignore it for OK-only messages.
	/// </summary>
	private bool ShowMessage(string text, System.Windows.Forms.IWin32Window owner, AppPaths.MessageFlags flags, string caption, System.Windows.Forms.MessageBoxButtons buttons, System.Windows.Forms.MessageBoxIcon icon, bool option, System.Windows.Forms.MessageBoxDefaultButton defaultButton) {
		ActiveControl = null;
		return AppPaths.ShowMessage(text, owner, flags, caption, buttons, icon, option, defaultButton);
	}

	/// <summary>
	/// Disposes the designer container, which holds the tooltip. ReleaseResources handles the
	/// analyzer separately.
	/// </summary>
	protected override void Dispose(bool disposing) {
		if (disposing && components != null) {
			components.Dispose();
		}

		base.Dispose(disposing);
	}

	/// <summary>
	/// Creates the controls and pages and applies resources by name. It also wires four handlers.
	/// The port picker sets portName and portLabel. The browse dialog sets offlineFilePath and
	/// enables Next. The key box enables Next at a trimmed length of 18 or 24. FormClosing lets
	/// ConfirmClose cancel; otherwise it stops the timer, and standalone use flushes logs, queues
	/// the log file, sends FirmwareUpdater's report and releases resources. Embedded use sets
	/// DialogResult to OK whenever IsFinished() holds, whatever IsCompleted() says, and to Abort
	/// otherwise.
	/// </summary>
	private void InitializeComponent() {
		components = new System.ComponentModel.Container();
		System.ComponentModel.ComponentResourceManager componentResourceManager = new System.ComponentModel.ComponentResourceManager(typeof(DeviceUpgradeForm));
		nextButton = new System.Windows.Forms.Button();
		deviceInfoGroup = new System.Windows.Forms.GroupBox();
		downloadButton = new System.Windows.Forms.Button();
		replyLabel = new System.Windows.Forms.Label();
		modelLabel = new System.Windows.Forms.Label();
		mainboardLabel = new System.Windows.Forms.Label();
		statusLabel = new System.Windows.Forms.Label();
		versionLabel = new System.Windows.Forms.Label();
		expansionDetailLabel = new System.Windows.Forms.Label();
		deviceNameLabel = new System.Windows.Forms.Label();
		expansionLabel = new System.Windows.Forms.Label();
		deviceTitleLabel = new System.Windows.Forms.Label();
		progressGroup = new System.Windows.Forms.GroupBox();
		progressPanel = new System.Windows.Forms.Panel();
		progressWarningLabel = new System.Windows.Forms.Label();
		progressStatusLabel = new System.Windows.Forms.Label();
		progressBar = new System.Windows.Forms.ProgressBar();
		progressLogTextBox = new System.Windows.Forms.TextBox();
		progressImagePanel = new System.Windows.Forms.Panel();
		progressPicture = new System.Windows.Forms.PictureBox();
		progressHintLabel = new System.Windows.Forms.Label();
		upgradeInfoGroup = new System.Windows.Forms.GroupBox();
		downloadNotesButton = new System.Windows.Forms.Button();
		notesTextBox = new System.Windows.Forms.TextBox();
		fullNotesRadio = new System.Windows.Forms.RadioButton();
		latestNotesRadio = new System.Windows.Forms.RadioButton();
		firmwarePicture = new System.Windows.Forms.PictureBox();
		upgradeTitleLabel = new System.Windows.Forms.Label();
		connectionTitleLabel = new System.Windows.Forms.Label();
		portLabel = new System.Windows.Forms.Label();
		baudLabel = new System.Windows.Forms.Label();
		connectionGroup = new System.Windows.Forms.GroupBox();
		selectPortButton = new System.Windows.Forms.Button();
		slowSpeedRadio = new System.Windows.Forms.RadioButton();
		fastSpeedRadio = new System.Windows.Forms.RadioButton();
		connectionPicture = new System.Windows.Forms.PictureBox();
		rescanButton = new System.Windows.Forms.Button();
		backButton = new System.Windows.Forms.Button();
		helpButton = new System.Windows.Forms.Button();
		welcomeLabel = new System.Windows.Forms.Label();
		welcomeLinkLabel = new System.Windows.Forms.Label();
		welcomeGroup = new System.Windows.Forms.GroupBox();
		welcomePicture = new System.Windows.Forms.PictureBox();
		noPortLabel = new System.Windows.Forms.Label();
		offlineGroup = new System.Windows.Forms.GroupBox();
		offlineHintLabel = new System.Windows.Forms.Label();
		browseButton = new System.Windows.Forms.Button();
		offlineFileTextBox = new System.Windows.Forms.TextBox();
		offlineLinkLabel = new System.Windows.Forms.LinkLabel();
		offlineTitleLabel = new System.Windows.Forms.Label();
		bootloaderGroup = new System.Windows.Forms.GroupBox();
		bootloaderHintLabel = new System.Windows.Forms.Label();
		generatorRadio = new System.Windows.Forms.RadioButton();
		analyzerRadio = new System.Windows.Forms.RadioButton();
		bootloaderPicture = new System.Windows.Forms.PictureBox();
		bootloaderTitleLabel = new System.Windows.Forms.Label();
		licenseGroup = new System.Windows.Forms.GroupBox();
		optionsLabel = new System.Windows.Forms.Label();
		machineCodeLabel = new System.Windows.Forms.Label();
		machineCodeTextBox = new System.Windows.Forms.TextBox();
		machineCodeTitleLabel = new System.Windows.Forms.Label();
		purchaseButton = new System.Windows.Forms.Button();
		licenseTitleLabel = new System.Windows.Forms.Label();
		emailLabel = new System.Windows.Forms.Label();
		emailTextBox = new System.Windows.Forms.TextBox();
		licenseKeyTextBox = new System.Windows.Forms.TextBox();
		licenseKeyLabel = new System.Windows.Forms.Label();
		toolTip = new System.Windows.Forms.ToolTip(components);
		deviceInfoGroup.SuspendLayout();
		progressGroup.SuspendLayout();
		progressPanel.SuspendLayout();
		progressImagePanel.SuspendLayout();
		((System.ComponentModel.ISupportInitialize)progressPicture).BeginInit();
		upgradeInfoGroup.SuspendLayout();
		((System.ComponentModel.ISupportInitialize)firmwarePicture).BeginInit();
		connectionGroup.SuspendLayout();
		((System.ComponentModel.ISupportInitialize)connectionPicture).BeginInit();
		welcomeGroup.SuspendLayout();
		((System.ComponentModel.ISupportInitialize)welcomePicture).BeginInit();
		offlineGroup.SuspendLayout();
		bootloaderGroup.SuspendLayout();
		((System.ComponentModel.ISupportInitialize)bootloaderPicture).BeginInit();
		licenseGroup.SuspendLayout();
		SuspendLayout();
		componentResourceManager.ApplyResources(nextButton, StringLookup.GetString(-1377282253));
		nextButton.Name = StringLookup.GetString(-1377282253);
		nextButton.UseVisualStyleBackColor = true;
		nextButton.Click += OnNextClick;
		deviceInfoGroup.Controls.Add(downloadButton);
		deviceInfoGroup.Controls.Add(replyLabel);
		deviceInfoGroup.Controls.Add(modelLabel);
		deviceInfoGroup.Controls.Add(mainboardLabel);
		deviceInfoGroup.Controls.Add(statusLabel);
		deviceInfoGroup.Controls.Add(versionLabel);
		deviceInfoGroup.Controls.Add(expansionDetailLabel);
		deviceInfoGroup.Controls.Add(deviceNameLabel);
		deviceInfoGroup.Controls.Add(expansionLabel);
		deviceInfoGroup.Controls.Add(deviceTitleLabel);
		componentResourceManager.ApplyResources(deviceInfoGroup, StringLookup.GetString(-1377282269));
		deviceInfoGroup.Name = StringLookup.GetString(-1377282269);
		deviceInfoGroup.TabStop = false;
		downloadButton.ForeColor = System.Drawing.Color.Blue;
		componentResourceManager.ApplyResources(downloadButton, StringLookup.GetString(-1377282213));
		downloadButton.Name = StringLookup.GetString(-1377282213);
		toolTip.SetToolTip(downloadButton, componentResourceManager.GetString(StringLookup.GetString(-1377282185)));
		downloadButton.UseVisualStyleBackColor = true;
		downloadButton.Click += OnDownloadClick;
		componentResourceManager.ApplyResources(replyLabel, StringLookup.GetString(-1377282197));
		replyLabel.Name = StringLookup.GetString(-1377282197);
		componentResourceManager.ApplyResources(modelLabel, StringLookup.GetString(-1377282151));
		modelLabel.Name = StringLookup.GetString(-1377282151);
		componentResourceManager.ApplyResources(mainboardLabel, StringLookup.GetString(-1377282126));
		mainboardLabel.Name = StringLookup.GetString(-1377282126);
		componentResourceManager.ApplyResources(statusLabel, StringLookup.GetString(-1377282144));
		statusLabel.ForeColor = System.Drawing.Color.Blue;
		statusLabel.Name = StringLookup.GetString(-1377282144);
		componentResourceManager.ApplyResources(versionLabel, StringLookup.GetString(-1377282095));
		versionLabel.Name = StringLookup.GetString(-1377282095);
		componentResourceManager.ApplyResources(expansionDetailLabel, StringLookup.GetString(-1377282109));
		expansionDetailLabel.Name = StringLookup.GetString(-1377282109);
		componentResourceManager.ApplyResources(deviceNameLabel, StringLookup.GetString(-1377282054));
		deviceNameLabel.ForeColor = System.Drawing.Color.Blue;
		deviceNameLabel.Name = StringLookup.GetString(-1377282054);
		componentResourceManager.ApplyResources(expansionLabel, StringLookup.GetString(-1377282069));
		expansionLabel.Name = StringLookup.GetString(-1377282069);
		componentResourceManager.ApplyResources(deviceTitleLabel, StringLookup.GetString(-1377275941));
		deviceTitleLabel.ForeColor = System.Drawing.Color.Blue;
		deviceTitleLabel.Name = StringLookup.GetString(-1377275941);
		progressGroup.Controls.Add(progressPanel);
		progressGroup.Controls.Add(progressImagePanel);
		componentResourceManager.ApplyResources(progressGroup, StringLookup.GetString(-1377283072));
		progressGroup.Name = StringLookup.GetString(-1377283072);
		progressGroup.TabStop = false;
		progressPanel.Controls.Add(progressWarningLabel);
		progressPanel.Controls.Add(progressStatusLabel);
		progressPanel.Controls.Add(progressBar);
		progressPanel.Controls.Add(progressLogTextBox);
		componentResourceManager.ApplyResources(progressPanel, StringLookup.GetString(-1377283035));
		progressPanel.Name = StringLookup.GetString(-1377283035);
		componentResourceManager.ApplyResources(progressWarningLabel, StringLookup.GetString(-1377282981));
		progressWarningLabel.Name = StringLookup.GetString(-1377282981);
		componentResourceManager.ApplyResources(progressStatusLabel, StringLookup.GetString(-1377282950));
		progressStatusLabel.ForeColor = System.Drawing.Color.Blue;
		progressStatusLabel.Name = StringLookup.GetString(-1377282950);
		progressBar.ForeColor = System.Drawing.SystemColors.ControlText;
		componentResourceManager.ApplyResources(progressBar, StringLookup.GetString(-1377282925));
		progressBar.Name = StringLookup.GetString(-1377282925);
		progressBar.Step = 1;
		progressBar.Value = 50;
		progressLogTextBox.BackColor = System.Drawing.Color.White;
		componentResourceManager.ApplyResources(progressLogTextBox, StringLookup.GetString(-1377282936));
		progressLogTextBox.Name = StringLookup.GetString(-1377282936);
		progressLogTextBox.ReadOnly = true;
		progressImagePanel.Controls.Add(progressPicture);
		progressImagePanel.Controls.Add(progressHintLabel);
		componentResourceManager.ApplyResources(progressImagePanel, StringLookup.GetString(-1377282909));
		progressImagePanel.Name = StringLookup.GetString(-1377282909);
		componentResourceManager.ApplyResources(progressPicture, StringLookup.GetString(-1377275999));
		progressPicture.Name = StringLookup.GetString(-1377275999);
		progressPicture.TabStop = false;
		componentResourceManager.ApplyResources(progressHintLabel, StringLookup.GetString(-1377282856));
		progressHintLabel.Name = StringLookup.GetString(-1377282856);
		upgradeInfoGroup.Controls.Add(downloadNotesButton);
		upgradeInfoGroup.Controls.Add(notesTextBox);
		upgradeInfoGroup.Controls.Add(fullNotesRadio);
		upgradeInfoGroup.Controls.Add(latestNotesRadio);
		upgradeInfoGroup.Controls.Add(firmwarePicture);
		upgradeInfoGroup.Controls.Add(upgradeTitleLabel);
		componentResourceManager.ApplyResources(upgradeInfoGroup, StringLookup.GetString(-1377282829));
		upgradeInfoGroup.Name = StringLookup.GetString(-1377282829);
		upgradeInfoGroup.TabStop = false;
		componentResourceManager.ApplyResources(downloadNotesButton, StringLookup.GetString(-1377282840));
		downloadNotesButton.ForeColor = System.Drawing.Color.Blue;
		downloadNotesButton.Name = StringLookup.GetString(-1377282840);
		downloadNotesButton.UseVisualStyleBackColor = true;
		downloadNotesButton.Click += OnDownloadClick;
		notesTextBox.BackColor = System.Drawing.Color.White;
		componentResourceManager.ApplyResources(notesTextBox, StringLookup.GetString(-1377282813));
		notesTextBox.Name = StringLookup.GetString(-1377282813);
		notesTextBox.ReadOnly = true;
		componentResourceManager.ApplyResources(fullNotesRadio, StringLookup.GetString(-1377282755));
		fullNotesRadio.Name = StringLookup.GetString(-1377282755);
		fullNotesRadio.UseVisualStyleBackColor = true;
		fullNotesRadio.Click += OnNotesRadioClick;
		componentResourceManager.ApplyResources(latestNotesRadio, StringLookup.GetString(-1377282729));
		latestNotesRadio.Checked = true;
		latestNotesRadio.Name = StringLookup.GetString(-1377282729);
		latestNotesRadio.TabStop = true;
		latestNotesRadio.UseVisualStyleBackColor = true;
		latestNotesRadio.Click += OnNotesRadioClick;
		componentResourceManager.ApplyResources(firmwarePicture, StringLookup.GetString(-1377282751));
		firmwarePicture.Name = StringLookup.GetString(-1377282751);
		firmwarePicture.TabStop = false;
		firmwarePicture.Click += OnPictureClick;
		componentResourceManager.ApplyResources(upgradeTitleLabel, StringLookup.GetString(-1377282696));
		upgradeTitleLabel.ForeColor = System.Drawing.Color.Blue;
		upgradeTitleLabel.Name = StringLookup.GetString(-1377282696);
		componentResourceManager.ApplyResources(connectionTitleLabel, StringLookup.GetString(-1377282657));
		connectionTitleLabel.Name = StringLookup.GetString(-1377282657);
		componentResourceManager.ApplyResources(portLabel, StringLookup.GetString(-1377282680));
		portLabel.ForeColor = System.Drawing.Color.Blue;
		portLabel.Name = StringLookup.GetString(-1377282680);
		componentResourceManager.ApplyResources(baudLabel, StringLookup.GetString(-1377282632));
		baudLabel.ForeColor = System.Drawing.Color.Blue;
		baudLabel.Name = StringLookup.GetString(-1377282632);
		connectionGroup.Controls.Add(selectPortButton);
		connectionGroup.Controls.Add(slowSpeedRadio);
		connectionGroup.Controls.Add(fastSpeedRadio);
		connectionGroup.Controls.Add(connectionPicture);
		connectionGroup.Controls.Add(rescanButton);
		connectionGroup.Controls.Add(baudLabel);
		connectionGroup.Controls.Add(portLabel);
		connectionGroup.Controls.Add(connectionTitleLabel);
		componentResourceManager.ApplyResources(connectionGroup, StringLookup.GetString(-1377282647));
		connectionGroup.Name = StringLookup.GetString(-1377282647);
		connectionGroup.TabStop = false;
		selectPortButton.ForeColor = System.Drawing.Color.Blue;
		componentResourceManager.ApplyResources(selectPortButton, StringLookup.GetString(-1377282613));
		selectPortButton.Name = StringLookup.GetString(-1377282613);
		toolTip.SetToolTip(selectPortButton, componentResourceManager.GetString(StringLookup.GetString(-1377282586)));
		selectPortButton.UseVisualStyleBackColor = true;
		selectPortButton.Click += delegate(object sender, System.EventArgs e) {
			try {
				if (analyzer.GetPortNames() != null && analyzer.GetPortNames().Length != 0) {
					using (ItemPickerForm picker = new ItemPickerForm(System.Linq.Enumerable.ToList(analyzer.GetPortNames()))) {
						if (picker.ShowDialog(this) == System.Windows.Forms.DialogResult.OK) {
							portName = picker.GetSelected();
							portLabel.Text = UiResources.fxa() + portName;
						}
					}
				}
			} catch (System.Exception ex) {
				Log(StringLookup.GetString(-1377279292) + ex);
			}
		};
		componentResourceManager.ApplyResources(slowSpeedRadio, StringLookup.GetString(-1377285603));
		slowSpeedRadio.FlatAppearance.BorderSize = 0;
		slowSpeedRadio.FlatAppearance.CheckedBackColor = System.Drawing.SystemColors.Control;
		slowSpeedRadio.ForeColor = System.Drawing.Color.Blue;
		slowSpeedRadio.Name = StringLookup.GetString(-1377285603);
		toolTip.SetToolTip(slowSpeedRadio, componentResourceManager.GetString(StringLookup.GetString(-1377285577)));
		slowSpeedRadio.UseVisualStyleBackColor = true;
		componentResourceManager.ApplyResources(fastSpeedRadio, StringLookup.GetString(-1377285591));
		fastSpeedRadio.Checked = true;
		fastSpeedRadio.FlatAppearance.BorderSize = 0;
		fastSpeedRadio.FlatAppearance.CheckedBackColor = System.Drawing.SystemColors.Control;
		fastSpeedRadio.ForeColor = System.Drawing.Color.Blue;
		fastSpeedRadio.Name = StringLookup.GetString(-1377285591);
		fastSpeedRadio.TabStop = true;
		toolTip.SetToolTip(fastSpeedRadio, componentResourceManager.GetString(StringLookup.GetString(-1377285568)));
		fastSpeedRadio.UseVisualStyleBackColor = true;
		fastSpeedRadio.CheckedChanged += OnSpeedChanged;
		connectionPicture.Image = UiResources.fvb();
		componentResourceManager.ApplyResources(connectionPicture, StringLookup.GetString(-1377285533));
		connectionPicture.Name = StringLookup.GetString(-1377285533);
		connectionPicture.TabStop = false;
		rescanButton.FlatAppearance.BorderSize = 2;
		componentResourceManager.ApplyResources(rescanButton, StringLookup.GetString(-1377285477));
		rescanButton.ForeColor = System.Drawing.Color.Blue;
		rescanButton.Name = StringLookup.GetString(-1377285477);
		toolTip.SetToolTip(rescanButton, componentResourceManager.GetString(StringLookup.GetString(-1377285495)));
		rescanButton.UseVisualStyleBackColor = true;
		rescanButton.Click += OnRescanClick;
		componentResourceManager.ApplyResources(backButton, StringLookup.GetString(-1377285457));
		backButton.Name = StringLookup.GetString(-1377285457);
		backButton.UseVisualStyleBackColor = true;
		backButton.Click += OnBackClick;
		componentResourceManager.ApplyResources(helpButton, StringLookup.GetString(-1377285412));
		helpButton.Name = StringLookup.GetString(-1377285412);
		toolTip.SetToolTip(helpButton, componentResourceManager.GetString(StringLookup.GetString(-1377285428)));
		helpButton.UseVisualStyleBackColor = true;
		helpButton.Click += OnHelpClick;
		componentResourceManager.ApplyResources(welcomeLabel, StringLookup.GetString(-1377285404));
		welcomeLabel.Name = StringLookup.GetString(-1377285404);
		componentResourceManager.ApplyResources(welcomeLinkLabel, StringLookup.GetString(-1377285348));
		welcomeLinkLabel.ForeColor = System.Drawing.Color.Blue;
		welcomeLinkLabel.Name = StringLookup.GetString(-1377285348);
		welcomeLinkLabel.Click += OnWelcomeLinkClick;
		welcomeGroup.Controls.Add(welcomePicture);
		welcomeGroup.Controls.Add(noPortLabel);
		welcomeGroup.Controls.Add(welcomeLinkLabel);
		welcomeGroup.Controls.Add(welcomeLabel);
		componentResourceManager.ApplyResources(welcomeGroup, StringLookup.GetString(-1377285323));
		welcomeGroup.Name = StringLookup.GetString(-1377285323);
		welcomeGroup.TabStop = false;
		welcomePicture.Image = UiResources.fux();
		componentResourceManager.ApplyResources(welcomePicture, StringLookup.GetString(-1377285334));
		welcomePicture.Name = StringLookup.GetString(-1377285334);
		welcomePicture.TabStop = false;
		componentResourceManager.ApplyResources(noPortLabel, StringLookup.GetString(-1377285286));
		noPortLabel.Name = StringLookup.GetString(-1377285286);
		offlineGroup.Controls.Add(offlineHintLabel);
		offlineGroup.Controls.Add(browseButton);
		offlineGroup.Controls.Add(offlineFileTextBox);
		offlineGroup.Controls.Add(offlineLinkLabel);
		offlineGroup.Controls.Add(offlineTitleLabel);
		componentResourceManager.ApplyResources(offlineGroup, StringLookup.GetString(-1377285261));
		offlineGroup.Name = StringLookup.GetString(-1377285261);
		offlineGroup.TabStop = false;
		componentResourceManager.ApplyResources(offlineHintLabel, StringLookup.GetString(-1377285268));
		offlineHintLabel.Name = StringLookup.GetString(-1377285268);
		browseButton.ForeColor = System.Drawing.Color.Blue;
		componentResourceManager.ApplyResources(browseButton, StringLookup.GetString(-1377285244));
		browseButton.Name = StringLookup.GetString(-1377285244);
		toolTip.SetToolTip(browseButton, componentResourceManager.GetString(StringLookup.GetString(-1377285186)));
		browseButton.UseVisualStyleBackColor = true;
		browseButton.Click += delegate(object sender, System.EventArgs e) {
			try {
				using (System.Windows.Forms.OpenFileDialog openFileDialog = new System.Windows.Forms.OpenFileDialog()) {
					openFileDialog.Filter = StringLookup.GetString(-1377282046);
					openFileDialog.RestoreDirectory = false;
					if (openFileDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK) {
						offlineFileTextBox.Text = openFileDialog.FileName;
						offlineFilePath = offlineFileTextBox.Text;
						nextButton.Enabled = true;
					}
				}
			} catch (System.Exception ex) {
				LogException(ex);
			}
		};
		componentResourceManager.ApplyResources(offlineFileTextBox, StringLookup.GetString(-1377285168));
		offlineFileTextBox.Name = StringLookup.GetString(-1377285168);
		offlineFileTextBox.ReadOnly = true;
		componentResourceManager.ApplyResources(offlineLinkLabel, StringLookup.GetString(-1377285171));
		offlineLinkLabel.Name = StringLookup.GetString(-1377285171);
		offlineLinkLabel.TabStop = true;
		offlineLinkLabel.LinkClicked += OnOfflineLinkClicked;
		componentResourceManager.ApplyResources(offlineTitleLabel, StringLookup.GetString(-1377285128));
		offlineTitleLabel.Name = StringLookup.GetString(-1377285128);
		bootloaderGroup.Controls.Add(bootloaderHintLabel);
		bootloaderGroup.Controls.Add(generatorRadio);
		bootloaderGroup.Controls.Add(analyzerRadio);
		bootloaderGroup.Controls.Add(bootloaderPicture);
		bootloaderGroup.Controls.Add(bootloaderTitleLabel);
		componentResourceManager.ApplyResources(bootloaderGroup, StringLookup.GetString(-1377286125));
		bootloaderGroup.Name = StringLookup.GetString(-1377286125);
		bootloaderGroup.TabStop = false;
		componentResourceManager.ApplyResources(bootloaderHintLabel, StringLookup.GetString(-1377286091));
		bootloaderHintLabel.Name = StringLookup.GetString(-1377286091);
		componentResourceManager.ApplyResources(generatorRadio, StringLookup.GetString(-1377286103));
		generatorRadio.FlatAppearance.BorderSize = 0;
		generatorRadio.FlatAppearance.CheckedBackColor = System.Drawing.SystemColors.Control;
		generatorRadio.ForeColor = System.Drawing.Color.Blue;
		generatorRadio.Name = StringLookup.GetString(-1377286103);
		generatorRadio.UseVisualStyleBackColor = true;
		componentResourceManager.ApplyResources(analyzerRadio, StringLookup.GetString(-1377286080));
		analyzerRadio.Checked = true;
		analyzerRadio.FlatAppearance.BorderSize = 0;
		analyzerRadio.FlatAppearance.CheckedBackColor = System.Drawing.SystemColors.Control;
		analyzerRadio.ForeColor = System.Drawing.Color.Blue;
		analyzerRadio.Name = StringLookup.GetString(-1377286080);
		analyzerRadio.TabStop = true;
		analyzerRadio.UseVisualStyleBackColor = true;
		analyzerRadio.CheckedChanged += OnDeviceTypeChanged;
		bootloaderPicture.Image = UiResources.fvd();
		componentResourceManager.ApplyResources(bootloaderPicture, StringLookup.GetString(-1377286022));
		bootloaderPicture.Name = StringLookup.GetString(-1377286022);
		bootloaderPicture.TabStop = false;
		componentResourceManager.ApplyResources(bootloaderTitleLabel, StringLookup.GetString(-1377285985));
		bootloaderTitleLabel.ForeColor = System.Drawing.Color.Blue;
		bootloaderTitleLabel.Name = StringLookup.GetString(-1377285985);
		licenseGroup.Controls.Add(optionsLabel);
		licenseGroup.Controls.Add(machineCodeLabel);
		licenseGroup.Controls.Add(machineCodeTextBox);
		licenseGroup.Controls.Add(machineCodeTitleLabel);
		licenseGroup.Controls.Add(purchaseButton);
		licenseGroup.Controls.Add(licenseTitleLabel);
		licenseGroup.Controls.Add(emailLabel);
		licenseGroup.Controls.Add(emailTextBox);
		licenseGroup.Controls.Add(licenseKeyTextBox);
		licenseGroup.Controls.Add(licenseKeyLabel);
		componentResourceManager.ApplyResources(licenseGroup, StringLookup.GetString(-1377285962));
		licenseGroup.Name = StringLookup.GetString(-1377285962);
		licenseGroup.TabStop = false;
		componentResourceManager.ApplyResources(optionsLabel, StringLookup.GetString(-1377285981));
		optionsLabel.Name = StringLookup.GetString(-1377285981);
		componentResourceManager.ApplyResources(machineCodeLabel, StringLookup.GetString(-1377285948));
		machineCodeLabel.Name = StringLookup.GetString(-1377285948);
		machineCodeTextBox.BackColor = System.Drawing.Color.RoyalBlue;
		componentResourceManager.ApplyResources(machineCodeTextBox, StringLookup.GetString(-1377285892));
		machineCodeTextBox.ForeColor = System.Drawing.Color.White;
		machineCodeTextBox.Name = StringLookup.GetString(-1377285892);
		machineCodeTextBox.ReadOnly = true;
		toolTip.SetToolTip(machineCodeTextBox, componentResourceManager.GetString(StringLookup.GetString(-1377285865)));
		componentResourceManager.ApplyResources(machineCodeTitleLabel, StringLookup.GetString(-1377285834));
		machineCodeTitleLabel.Name = StringLookup.GetString(-1377285834);
		componentResourceManager.ApplyResources(purchaseButton, StringLookup.GetString(-1377285845));
		purchaseButton.Name = StringLookup.GetString(-1377285845);
		toolTip.SetToolTip(purchaseButton, componentResourceManager.GetString(StringLookup.GetString(-1377285811)));
		purchaseButton.UseVisualStyleBackColor = true;
		purchaseButton.Click += OnPurchaseClick;
		componentResourceManager.ApplyResources(licenseTitleLabel, StringLookup.GetString(-1377285737));
		licenseTitleLabel.Name = StringLookup.GetString(-1377285737);
		componentResourceManager.ApplyResources(emailLabel, StringLookup.GetString(-1377285752));
		emailLabel.Name = StringLookup.GetString(-1377285752);
		componentResourceManager.ApplyResources(emailTextBox, StringLookup.GetString(-1377285728));
		emailTextBox.ForeColor = System.Drawing.Color.MediumBlue;
		emailTextBox.Name = StringLookup.GetString(-1377285728);
		toolTip.SetToolTip(emailTextBox, componentResourceManager.GetString(StringLookup.GetString(-1377285668)));
		componentResourceManager.ApplyResources(licenseKeyTextBox, StringLookup.GetString(-1377285648));
		licenseKeyTextBox.ForeColor = System.Drawing.Color.MediumBlue;
		licenseKeyTextBox.Name = StringLookup.GetString(-1377285648);
		toolTip.SetToolTip(licenseKeyTextBox, componentResourceManager.GetString(StringLookup.GetString(-1377285651)));
		licenseKeyTextBox.TextChanged += delegate(object sender, System.EventArgs e) {
			int num = licenseKeyTextBox.Text.Trim().Length;
			nextButton.Enabled = (num == 18 || num == 24);
		};
		componentResourceManager.ApplyResources(licenseKeyLabel, StringLookup.GetString(-1377284594));
		licenseKeyLabel.Name = StringLookup.GetString(-1377284594);
		componentResourceManager.ApplyResources(this, StringLookup.GetString(-1377276878));
		Controls.Add(licenseGroup);
		Controls.Add(bootloaderGroup);
		Controls.Add(offlineGroup);
		Controls.Add(helpButton);
		Controls.Add(backButton);
		Controls.Add(upgradeInfoGroup);
		Controls.Add(progressGroup);
		Controls.Add(deviceInfoGroup);
		Controls.Add(connectionGroup);
		Controls.Add(welcomeGroup);
		Controls.Add(nextButton);
		DoubleBuffered = true;
		FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
		MaximizeBox = false;
		MinimizeBox = false;
		Name = StringLookup.GetString(-1377284551);
		FormClosing += delegate(object sender, System.Windows.Forms.FormClosingEventArgs e) {
			canPoll = false;
			if (ConfirmClose()) {
				e.Cancel = true;
				canPoll = true;
			} else {
				StopTimer();
				if (AppPaths.IsReportRequested()) {
					Log(StringLookup.GetString(-1377279825));
				}

				Log(StringLookup.GetString(-1377279799));
				if (!embedded) {
					busyIndicator.SetBusy(this, true);
					System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
					FlushReporterMessages();
					FlushLogs();
					GetSecureStore().QueueFileForUpload(logFilePath, 5);
					FirmwareUpdater.SendDiagnosticReport();
					FlushReporterMessages();
					ReleaseResources();
					System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
				} else {
					analyzer.SetAutoScale(true);
					DialogResult = (FirmwareUpdater.IsFinished() ? System.Windows.Forms.DialogResult.OK : System.Windows.Forms.DialogResult.Abort);
				}
			}
		};
		base.Load += OnFormLoad;
		base.Shown += OnFormShown;
		deviceInfoGroup.ResumeLayout(false);
		deviceInfoGroup.PerformLayout();
		progressGroup.ResumeLayout(false);
		progressPanel.ResumeLayout(false);
		progressPanel.PerformLayout();
		progressImagePanel.ResumeLayout(false);
		progressImagePanel.PerformLayout();
		((System.ComponentModel.ISupportInitialize)progressPicture).EndInit();
		upgradeInfoGroup.ResumeLayout(false);
		upgradeInfoGroup.PerformLayout();
		((System.ComponentModel.ISupportInitialize)firmwarePicture).EndInit();
		connectionGroup.ResumeLayout(false);
		connectionGroup.PerformLayout();
		((System.ComponentModel.ISupportInitialize)connectionPicture).EndInit();
		welcomeGroup.ResumeLayout(false);
		welcomeGroup.PerformLayout();
		((System.ComponentModel.ISupportInitialize)welcomePicture).EndInit();
		offlineGroup.ResumeLayout(false);
		offlineGroup.PerformLayout();
		bootloaderGroup.ResumeLayout(false);
		bootloaderGroup.PerformLayout();
		((System.ComponentModel.ISupportInitialize)bootloaderPicture).EndInit();
		licenseGroup.ResumeLayout(false);
		licenseGroup.PerformLayout();
		ResumeLayout(false);
	}
}
