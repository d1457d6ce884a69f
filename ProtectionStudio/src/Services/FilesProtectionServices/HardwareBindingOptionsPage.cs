/*
 * Edits the hardware-binding part of a protection project: trial key limits, demo mode, activation
 * server and service names, which machine properties are bound and their weights, the maximum
 * allowed weights, and an advanced property tree. Initialize records the workspace features and,
 * from the user's roles, decides whether LoadProject and CloseProject do anything. LoadProject
 * binds each control to a schema field and keeps that field in the control's Tag or in the list
 * row's Tag, and CloseProject detaches through those Tags, so CloseProject expects LoadProject to
 * have run first. The page's visibility follows the InitializationTypes field through
 * OnBindingChanged. List edits and the two dialogs write straight into the schema fields, and
 * CheckForErrors reads them back for validation.
 */
#region using

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Threading;
using System.Windows.Forms;
using CommonLibrary.Gui;
using CommonLibrary.Gui.Controls;
using Interfaces.ProtectionSchema;
using ProtectionStudio;
using ProtectionStudio.Services;
using ProtectionStudio2;
using ProtectionStudio2.Controls;
using ProtectionStudio2.Utility;
using TeltaTix.SharedData;

using Field = Interfaces.ProtectionSchema.Field;
using ProtectionSchemaInterfaces = Interfaces.ProtectionSchema;
#endregion

namespace ProtectionStudio.Services.FilesProtectionServices {
  public class HardwareBindingOptionsPage : UserControl, IService {
    private IContainer components = new Container();
    private GroupBox gbKeySettings;
    private Button btnMoreOptions;
    private CheckBox ckbEnabled;
    private Label labKeyLifeTime;
    private TreeListPropertyView tpvAdvanced;
    private ColumnHeader chiName;
    private ColumnHeader chiValue;
    private ImageList HBO_Image;
    private DayHourCtrl dhcPeriod;
    private GroupBox gbObjectParams;
    private ListViewGrid lvObjectParams;
    private ColumnHeader chName;
    private ColumnHeader chWeight;
    private ColumnHeader chState;
    private GroupBox gbParams;
    private ListViewGrid lvParams;
    private ColumnHeader chName1;
    private ColumnHeader chValue1;
    private TableLayoutPanel tableLayoutPanel1;
    private ImageList ParamsImages;
    private GroupBox gbActivationServiceProxy;
    private Label labDeactivationServiceName;
    private Label labActivationServiceName;
    private TextBox eDeactivationServiceName;
    private TextBox eActivationServiceName;
    private TextBox eActivationServer;
    private Label labActivationServer;
    private Button btnActivationPages;
    private GroupBox gbDemoMode;
    private CheckBox ckbDemoMode;
    private Panel panel1;
    private Panel panel2;
    private Panel panel3;
    private Panel panel4;
    private Panel panel5;
    /// <summary>
    /// Set in Initialize; while false, LoadProject and CloseProject return at once and the page
    /// stays unbound.
    /// </summary>
    private bool m_VisibleByRole = false;
    /// <summary>
    /// InitializationTypes field stored by LoadProject; its change event drives ServiceVisible
    /// until CloseProject unsubscribes.
    /// </summary>
    private UInt32Field m_InitTypes = null;
    private FeatureCollection m_Features = null;

    private PageType m_GUID = PageType.HardwareBindingOptions;
    private PageType m_ParentGUID = PageType.Settings;

    private bool m_ServiceVisible = false;

    /// <summary>
    /// Folder "HardwareBindingOptions" shown in tpvAdvanced and handed to GuiManager.ValidateAPO;
    /// set to null on close.
    /// </summary>
    private ElementFolder m_APOFolder = null;
    private CElementFolderVisualizer m_Visualizer = null;
    private ProtectionSchemaInterfaces.Project _proj = null;
    private EnumField m_RegKey = null;
    /// <summary>
    /// TrialPeriod complex field, assigned late in LoadProjectUnsafe and read by CheckForErrors,
    /// InitTrialPeriod and the More Options dialog.
    /// </summary>
    private ComplexField m_TrialPeriod = null;
    /// <summary>
    /// Becomes true once the user answers Yes in CancelChange and is never reset, so later checkbox
    /// changes on this page instance are not confirmed again.
    /// </summary>
    private bool isYesClick = false;

    #region Constructors
    public HardwareBindingOptionsPage() {
      // Sets the UI culture before InitializeComponent so the localized resources load in the
      // application's culture.
      Thread.CurrentThread.CurrentUICulture = Application.CurrentCulture;
      this.InitializeComponent();
      // In the object list only the weight column can be edited; in lvParams only the value column
      // can be edited.
      this.lvObjectParams.SetColumnType(new[] { default(ListViewGridColumnType), ListViewGridColumnType.Editable, default(ListViewGridColumnType) });
      this.lvObjectParams.EnabledCaption = ResManager.EnableLabel;
      this.lvObjectParams.DisabledCaption = ResManager.DisableLabel;
      this.lvParams.SetColumnType(new[] { default(ListViewGridColumnType), ListViewGridColumnType.Editable });
      // Handlers are subscribed after InitializeComponent has added the resource rows; their Tags
      // stay empty until LoadProject fills them.
      this.lvObjectParams.ItemCheck += OnObjectParamsItemChecked;
      this.lvObjectParams.ItemValueChanged += OnObjectParamsValueChange;
      this.lvParams.ItemValueChanged += OnParamsValueChange;
    }
    #endregion

    /// <summary>
    /// components also receives the field bindings made by AttachControl, so disposing it releases
    /// those along with the image lists.
    /// </summary>
    protected override void Dispose(bool disposing) {
      if (disposing && (components != null)) {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    #region Component Designer generated code
    /// <summary>
    /// The two grids get fixed rows from resources: six object rows and four parameter rows.
    /// AttachToSchemaObjectParams and AttachToSchemaParams address these rows by index, so the
    /// order here must match theirs.
    /// </summary>
    private void InitializeComponent() {
      this.components = new System.ComponentModel.Container();
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(HardwareBindingOptionsPage));
      this.gbKeySettings = new System.Windows.Forms.GroupBox();
      this.dhcPeriod = new CommonLibrary.Gui.Controls.DayHourCtrl();
      this.btnMoreOptions = new System.Windows.Forms.Button();
      this.ckbEnabled = new System.Windows.Forms.CheckBox();
      this.labKeyLifeTime = new System.Windows.Forms.Label();
      this.HBO_Image = new System.Windows.Forms.ImageList(this.components);
      this.gbObjectParams = new System.Windows.Forms.GroupBox();
      this.lvObjectParams = new CommonLibrary.Gui.Controls.ListViewGrid();
      this.chName = new System.Windows.Forms.ColumnHeader();
      this.chWeight = new System.Windows.Forms.ColumnHeader();
      this.chState = new System.Windows.Forms.ColumnHeader();
      this.ParamsImages = new System.Windows.Forms.ImageList(this.components);
      this.gbParams = new System.Windows.Forms.GroupBox();
      this.lvParams = new CommonLibrary.Gui.Controls.ListViewGrid();
      this.chName1 = new System.Windows.Forms.ColumnHeader();
      this.chValue1 = new System.Windows.Forms.ColumnHeader();
      this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
      this.gbActivationServiceProxy = new System.Windows.Forms.GroupBox();
      this.labDeactivationServiceName = new System.Windows.Forms.Label();
      this.labActivationServiceName = new System.Windows.Forms.Label();
      this.eDeactivationServiceName = new System.Windows.Forms.TextBox();
      this.eActivationServiceName = new System.Windows.Forms.TextBox();
      this.eActivationServer = new System.Windows.Forms.TextBox();
      this.labActivationServer = new System.Windows.Forms.Label();
      this.btnActivationPages = new System.Windows.Forms.Button();
      this.gbDemoMode = new System.Windows.Forms.GroupBox();
      this.ckbDemoMode = new System.Windows.Forms.CheckBox();
      this.panel1 = new System.Windows.Forms.Panel();
      this.panel2 = new System.Windows.Forms.Panel();
      this.panel3 = new System.Windows.Forms.Panel();
      this.panel4 = new System.Windows.Forms.Panel();
      this.panel5 = new System.Windows.Forms.Panel();
      this.tpvAdvanced = new ProtectionStudio2.Controls.TreeListPropertyView();
      this.chiName = new System.Windows.Forms.ColumnHeader();
      this.chiValue = new System.Windows.Forms.ColumnHeader();
      this.gbKeySettings.SuspendLayout();
      this.gbObjectParams.SuspendLayout();
      this.gbParams.SuspendLayout();
      this.tableLayoutPanel1.SuspendLayout();
      this.gbActivationServiceProxy.SuspendLayout();
      this.gbDemoMode.SuspendLayout();
      this.panel1.SuspendLayout();
      this.panel2.SuspendLayout();
      this.panel3.SuspendLayout();
      this.panel4.SuspendLayout();
      this.panel5.SuspendLayout();
      this.SuspendLayout();
      // 
      // gbKeySettings
      // 
      this.gbKeySettings.Controls.Add(this.dhcPeriod);
      this.gbKeySettings.Controls.Add(this.btnMoreOptions);
      this.gbKeySettings.Controls.Add(this.ckbEnabled);
      this.gbKeySettings.Controls.Add(this.labKeyLifeTime);
      resources.ApplyResources(this.gbKeySettings, "gbKeySettings");
      this.gbKeySettings.FlatStyle = System.Windows.Forms.FlatStyle.System;
      this.gbKeySettings.Name = "gbKeySettings";
      this.gbKeySettings.TabStop = false;
      // 
      // dhcPeriod
      // 
      resources.ApplyResources(this.dhcPeriod, "dhcPeriod");
      this.dhcPeriod.Name = "dhcPeriod";
      this.dhcPeriod.TotalTimePerMinutes = ((ulong)(0ul));
      // 
      // btnMoreOptions
      // 
      resources.ApplyResources(this.btnMoreOptions, "btnMoreOptions");
      this.btnMoreOptions.Name = "btnMoreOptions";
      this.btnMoreOptions.Click += new System.EventHandler(this.btnMoreOptions_Click);
      // 
      // ckbEnabled
      // 
      resources.ApplyResources(this.ckbEnabled, "ckbEnabled");
      this.ckbEnabled.Name = "ckbEnabled";
      this.ckbEnabled.CheckedChanged += new System.EventHandler(this.ckbEnabled_CheckedChanged);
      // 
      // labKeyLifeTime
      // 
      resources.ApplyResources(this.labKeyLifeTime, "labKeyLifeTime");
      this.labKeyLifeTime.Name = "labKeyLifeTime";
      // 
      // HBO_Image
      // 
      this.HBO_Image.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("HBO_Image.ImageStream")));
      this.HBO_Image.TransparentColor = System.Drawing.Color.Transparent;
      this.HBO_Image.Images.SetKeyName(0, "2.ico");
      this.HBO_Image.Images.SetKeyName(1, "2.ico");
      this.HBO_Image.Images.SetKeyName(2, "preferences.ico");
      // 
      // gbObjectParams
      // 
      resources.ApplyResources(this.gbObjectParams, "gbObjectParams");
      this.gbObjectParams.Controls.Add(this.lvObjectParams);
      this.gbObjectParams.Name = "gbObjectParams";
      this.gbObjectParams.TabStop = false;
      // 
      // lvObjectParams
      // 
      resources.ApplyResources(this.lvObjectParams, "lvObjectParams");
      this.lvObjectParams.CheckBoxes = true;
      this.lvObjectParams.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.chName,
            this.chWeight,
            this.chState});
      this.lvObjectParams.FullRowSelect = true;
      this.lvObjectParams.GridLines = true;
      this.lvObjectParams.HideSelection = false;
      this.lvObjectParams.Items.AddRange(new System.Windows.Forms.ListViewItem[] {
            ((System.Windows.Forms.ListViewItem)(resources.GetObject("lvObjectParams.Items"))),
            ((System.Windows.Forms.ListViewItem)(resources.GetObject("lvObjectParams.Items1"))),
            ((System.Windows.Forms.ListViewItem)(resources.GetObject("lvObjectParams.Items2"))),
            ((System.Windows.Forms.ListViewItem)(resources.GetObject("lvObjectParams.Items3"))),
            ((System.Windows.Forms.ListViewItem)(resources.GetObject("lvObjectParams.Items4"))),
            ((System.Windows.Forms.ListViewItem)(resources.GetObject("lvObjectParams.Items5")))});
      this.lvObjectParams.MultiSelect = false;
      this.lvObjectParams.Name = "lvObjectParams";
      this.lvObjectParams.SmallImageList = this.ParamsImages;
      this.lvObjectParams.UseCompatibleStateImageBehavior = false;
      this.lvObjectParams.View = System.Windows.Forms.View.Details;
      // 
      // chName
      // 
      resources.ApplyResources(this.chName, "chName");
      // 
      // chWeight
      // 
      resources.ApplyResources(this.chWeight, "chWeight");
      // 
      // chState
      // 
      resources.ApplyResources(this.chState, "chState");
      // 
      // ParamsImages
      // 
      this.ParamsImages.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("ParamsImages.ImageStream")));
      this.ParamsImages.TransparentColor = System.Drawing.Color.Transparent;
      this.ParamsImages.Images.SetKeyName(0, "preferences.ico");
      // 
      // gbParams
      // 
      resources.ApplyResources(this.gbParams, "gbParams");
      this.gbParams.Controls.Add(this.lvParams);
      this.gbParams.Name = "gbParams";
      this.gbParams.TabStop = false;
      // 
      // lvParams
      // 
      resources.ApplyResources(this.lvParams, "lvParams");
      this.lvParams.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.chName1,
            this.chValue1});
      this.lvParams.FullRowSelect = true;
      this.lvParams.GridLines = true;
      this.lvParams.HideSelection = false;
      this.lvParams.Items.AddRange(new System.Windows.Forms.ListViewItem[] {
            ((System.Windows.Forms.ListViewItem)(resources.GetObject("lvParams.Items"))),
            ((System.Windows.Forms.ListViewItem)(resources.GetObject("lvParams.Items1"))),
            ((System.Windows.Forms.ListViewItem)(resources.GetObject("lvParams.Items2"))),
            ((System.Windows.Forms.ListViewItem)(resources.GetObject("lvParams.Items3")))});
      this.lvParams.MultiSelect = false;
      this.lvParams.Name = "lvParams";
      this.lvParams.SmallImageList = this.ParamsImages;
      this.lvParams.UseCompatibleStateImageBehavior = false;
      this.lvParams.View = System.Windows.Forms.View.Details;
      // 
      // chName1
      // 
      resources.ApplyResources(this.chName1, "chName1");
      // 
      // chValue1
      // 
      resources.ApplyResources(this.chValue1, "chValue1");
      // 
      // tableLayoutPanel1
      // 
      resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
      this.tableLayoutPanel1.Controls.Add(this.gbParams, 1, 0);
      this.tableLayoutPanel1.Controls.Add(this.gbObjectParams, 0, 0);
      this.tableLayoutPanel1.Name = "tableLayoutPanel1";
      // 
      // gbActivationServiceProxy
      // 
      this.gbActivationServiceProxy.Controls.Add(this.labDeactivationServiceName);
      this.gbActivationServiceProxy.Controls.Add(this.labActivationServiceName);
      this.gbActivationServiceProxy.Controls.Add(this.eDeactivationServiceName);
      this.gbActivationServiceProxy.Controls.Add(this.eActivationServiceName);
      this.gbActivationServiceProxy.Controls.Add(this.eActivationServer);
      this.gbActivationServiceProxy.Controls.Add(this.labActivationServer);
      this.gbActivationServiceProxy.Controls.Add(this.btnActivationPages);
      resources.ApplyResources(this.gbActivationServiceProxy, "gbActivationServiceProxy");
      this.gbActivationServiceProxy.Name = "gbActivationServiceProxy";
      this.gbActivationServiceProxy.TabStop = false;
      // 
      // labDeactivationServiceName
      // 
      resources.ApplyResources(this.labDeactivationServiceName, "labDeactivationServiceName");
      this.labDeactivationServiceName.Name = "labDeactivationServiceName";
      // 
      // labActivationServiceName
      // 
      resources.ApplyResources(this.labActivationServiceName, "labActivationServiceName");
      this.labActivationServiceName.Name = "labActivationServiceName";
      // 
      // eDeactivationServiceName
      // 
      resources.ApplyResources(this.eDeactivationServiceName, "eDeactivationServiceName");
      this.eDeactivationServiceName.Name = "eDeactivationServiceName";
      // 
      // eActivationServiceName
      // 
      resources.ApplyResources(this.eActivationServiceName, "eActivationServiceName");
      this.eActivationServiceName.Name = "eActivationServiceName";
      // 
      // eActivationServer
      // 
      resources.ApplyResources(this.eActivationServer, "eActivationServer");
      this.eActivationServer.Name = "eActivationServer";
      // 
      // labActivationServer
      // 
      resources.ApplyResources(this.labActivationServer, "labActivationServer");
      this.labActivationServer.Name = "labActivationServer";
      // 
      // btnActivationPages
      // 
      resources.ApplyResources(this.btnActivationPages, "btnActivationPages");
      this.btnActivationPages.Name = "btnActivationPages";
      this.btnActivationPages.Click += new System.EventHandler(this.btnActivationPages_Click);
      // 
      // gbDemoMode
      // 
      this.gbDemoMode.Controls.Add(this.ckbDemoMode);
      resources.ApplyResources(this.gbDemoMode, "gbDemoMode");
      this.gbDemoMode.Name = "gbDemoMode";
      this.gbDemoMode.TabStop = false;
      // 
      // ckbDemoMode
      // 
      resources.ApplyResources(this.ckbDemoMode, "ckbDemoMode");
      this.ckbDemoMode.Name = "ckbDemoMode";
      this.ckbDemoMode.UseVisualStyleBackColor = true;
      // 
      // panel1
      // 
      resources.ApplyResources(this.panel1, "panel1");
      this.panel1.Controls.Add(this.panel2);
      this.panel1.Controls.Add(this.gbKeySettings);
      this.panel1.Name = "panel1";
      // 
      // panel2
      // 
      this.panel2.Controls.Add(this.panel3);
      this.panel2.Controls.Add(this.gbDemoMode);
      resources.ApplyResources(this.panel2, "panel2");
      this.panel2.Name = "panel2";
      // 
      // panel3
      // 
      this.panel3.Controls.Add(this.panel4);
      this.panel3.Controls.Add(this.gbActivationServiceProxy);
      resources.ApplyResources(this.panel3, "panel3");
      this.panel3.Name = "panel3";
      // 
      // panel4
      // 
      this.panel4.Controls.Add(this.panel5);
      this.panel4.Controls.Add(this.tableLayoutPanel1);
      resources.ApplyResources(this.panel4, "panel4");
      this.panel4.Name = "panel4";
      // 
      // panel5
      // 
      resources.ApplyResources(this.panel5, "panel5");
      this.panel5.Controls.Add(this.tpvAdvanced);
      this.panel5.Name = "panel5";
      // 
      // tpvAdvanced
      // 
      this.tpvAdvanced.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.chiName,
            this.chiValue});
      resources.ApplyResources(this.tpvAdvanced, "tpvAdvanced");
      this.tpvAdvanced.FullRowSelect = true;
      this.tpvAdvanced.GridLines = true;
      this.tpvAdvanced.HideSelection = false;
      this.tpvAdvanced.MultiSelect = false;
      this.tpvAdvanced.Name = "tpvAdvanced";
      this.tpvAdvanced.ShowItemToolTips = true;
      this.tpvAdvanced.SmallImageList = this.HBO_Image;
      this.tpvAdvanced.UseCompatibleStateImageBehavior = false;
      this.tpvAdvanced.View = System.Windows.Forms.View.Details;
      // 
      // chiName
      // 
      resources.ApplyResources(this.chiName, "chiName");
      // 
      // chiValue
      // 
      resources.ApplyResources(this.chiValue, "chiValue");
      // 
      // HardwareBindingOptionsPage
      // 
      resources.ApplyResources(this, "$this");
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add(this.panel1);
      this.Name = "HardwareBindingOptionsPage";
      this.gbKeySettings.ResumeLayout(false);
      this.gbKeySettings.PerformLayout();
      this.gbObjectParams.ResumeLayout(false);
      this.gbParams.ResumeLayout(false);
      this.tableLayoutPanel1.ResumeLayout(false);
      this.gbActivationServiceProxy.ResumeLayout(false);
      this.gbActivationServiceProxy.PerformLayout();
      this.gbDemoMode.ResumeLayout(false);
      this.panel1.ResumeLayout(false);
      this.panel2.ResumeLayout(false);
      this.panel3.ResumeLayout(false);
      this.panel4.ResumeLayout(false);
      this.panel5.ResumeLayout(false);
      this.ResumeLayout(false);
    }
    #endregion

    #region IService Members

    public PageType GUID {
      get { return this.m_GUID; }
    }

    public PageType ParentGUID {
      get { return this.m_ParentGUID; }
    }

    public int ImageIndex {
      get { return 22; }
    }

    public int PagePosition {
      get { return 3; }
    }

    public int MenuItemPosition {
      get { return -1; }
    }

    public UserControl Page {
      get { return this; }
    }

    public ExitCodes ExitCode {
      get { return ExitCodes.None; }
    }

    /// <summary>
    /// Raises ServiceVisibleChanged only when the value actually changes, so repeated identical
    /// binding updates do not notify the host.
    /// </summary>
    public bool ServiceVisible {
      get { return m_ServiceVisible; }
      private set {
        if (m_ServiceVisible != value) {
          m_ServiceVisible = value;
          if (ServiceVisibleChanged != null)
            ServiceVisibleChanged(this);
        }
      }
    }

    public event OnBuildProject BuildProject;

    public event OnServiceVisibleChanged ServiceVisibleChanged;

    public void Initialize(IWorkspaceDescriptor info, bool commandLineSupport) {
      this.m_Features = info.Features;
      this.m_Visualizer = new CElementFolderVisualizer(this.tpvAdvanced);
      // The page is active for a user holding any one of the Developer, CopyCenter, Compiler or
      // BatchProcessor roles.
      m_VisibleByRole = (info.RolesId.Contains((int)RoleId.Developer) ||
                        info.RolesId.Contains((int)RoleId.CopyCenter) ||
                        info.RolesId.Contains((int)RoleId.Compiler)) ||
                        info.RolesId.Contains((int)RoleId.BatchProcessor);
    }

    public void LoadProject(IProjectDescriptor proj) {
      if (!this.m_VisibleByRole)
        return;
      // The Hardware section may be absent. Controls then stay unbound, but the
      // InitializationTypes subscription below still runs.
      if (proj.Project.GetComplexField("Settings/Binding/Hardware") != null)
        this.LoadProjectUnsafe(proj.Project);
      this.m_InitTypes = proj.Project.GetUInt32Field("Settings/Binding/InitializationTypes");
      this.m_InitTypes.FieldValueChanged += this.OnBindingChanged;
      // Called once directly so visibility matches the current value before any change event
      // fires.
      this.OnBindingChanged(this.m_InitTypes);
    }

    public void CloseProject() {
      if (!m_VisibleByRole)
        return;
      // Each bound control is detached through the field kept in its Tag, and the Tag is cleared
      // so a repeated close skips it.
      if (ckbEnabled.Tag != null) {
        BooleanField bf = (BooleanField)ckbEnabled.Tag;
        bf.DetachControl(ckbEnabled);
        ckbEnabled.Tag = null;
      }
      if (ckbDemoMode.Tag != null) {
        BooleanField bf = (BooleanField)ckbDemoMode.Tag;
        bf.DetachControl(ckbDemoMode);
        ckbDemoMode.Tag = null;
      }

      // Mirrors the condition under which LoadProjectUnsafe attached dhcPeriod; it tests the
      // checkbox's Enabled state, not Checked.
      if (ckbEnabled.Enabled) {
        GuiManager.DetachDHMControl(dhcPeriod);
      }

      if (eActivationServer.Tag != null) {
        StringField sf = (StringField)eActivationServer.Tag;
        sf.DetachControl(eActivationServer);
        eActivationServer.Tag = null;
      }

      if (eActivationServiceName.Tag != null) {
        StringField sf = (StringField)eActivationServiceName.Tag;
        sf.DetachControl(eActivationServiceName);
        eActivationServiceName.Tag = null;
      }

      if (eDeactivationServiceName.Tag != null) {
        StringField sf = (StringField)eDeactivationServiceName.Tag;
        sf.DetachControl(eDeactivationServiceName);
        eDeactivationServiceName.Tag = null;
      }

      // Drops the row references to the closed project's weight and enable fields and blanks the
      // shown values.
      foreach (ListViewItem item in lvObjectParams.Items) {
        item.SubItems[1].Text = string.Empty;
        item.SubItems[1].Tag = null;
        item.SubItems[2].Tag = null;
      }

      foreach (ListViewItem item in lvParams.Items) {
        item.SubItems[1].Tag = null;
        item.SubItems[1].Text = string.Empty;
      }
      m_APOFolder = null;

      m_InitTypes.FieldValueChanged -= this.OnBindingChanged;
    }

    public void Activate() {
      Controller.HelpFileName = "HardwareBindingOptions.htm";
    }

    public void ExecuteProcess() {
    }

    public bool ExecuteProcessByCommandLine(CommandLineArgs args) {
      return false;
    }

    /// <summary>
    /// Returns null, not an empty array, for any service type other than ProtectFiles, GenerateSDK
    /// or GenerateRemover.
    /// </summary>
    public ErrorInformation[] CheckForErrors(ServiceType type) {
      if (!(ServiceType.ProtectFiles == type ||
            ServiceType.GenerateSDK == type ||
            ServiceType.GenerateRemover == type)) {
        return null;
      }

      List<ErrorInformation> lstErrors = new List<ErrorInformation>();
      // An enabled trial needs at least one non-null, nonzero limit. For example, lifetime 0,
      // execution time null and runs 5 passes; all three zero or null adds TrialCheckError.
      if (this.ckbEnabled.Checked) {
        UInt64Field lifeTimeLimit = this.m_TrialPeriod.GetUInt64Field("Key/LifeTimeLimit");
        UInt64Field execTimeLimit = this.m_TrialPeriod.GetUInt64Field("Key/ExecutionTimeLimit");
        UInt64Field runCountLimit = this.m_TrialPeriod.GetUInt64Field("Key/NumberOfRunsLimit");
        if (!(((!lifeTimeLimit.IsNull && (lifeTimeLimit.Value != 0)) ||
               (!execTimeLimit.IsNull && (execTimeLimit.Value != 0))) ||
              (!runCountLimit.IsNull && (runCountLimit.Value != 0)))) {
          lstErrors.Add(new ErrorInformation("TrialCheckError", Severity.Error, PageType.HardwareBindingOptions));
        }
      }
      if (!this.ValidateControl(eActivationServer)) {
        lstErrors.Add(new ErrorInformation("ErrorAPOElement", Severity.Error, PageType.HardwareBindingOptions, new string[] { labActivationServer.Text }));
      }

      if (!this.ValidateControl(eActivationServiceName)) {
        lstErrors.Add(new ErrorInformation("ErrorAPOElement", Severity.Error, PageType.HardwareBindingOptions, new string[] { labActivationServiceName.Text }));
      }

      // The deactivation name is checked only while its box is enabled, which depends on
      // DeactivationEnabled at load time.
      if (eDeactivationServiceName.Enabled && !this.ValidateControl(eDeactivationServiceName)) {
        lstErrors.Add(new ErrorInformation("ErrorAPOElement", Severity.Error, PageType.HardwareBindingOptions, new string[] { labDeactivationServiceName.Text }));
      }
      GuiManager.ValidateAPO(lstErrors, m_APOFolder, m_GUID);
      return lstErrors.ToArray();
    }

    /// <summary>
    /// Only the first data binding is examined, cast to BindingEx; a control with no bindings
    /// counts as valid.
    /// </summary>
    private bool ValidateControl(Control ctrl) {
      if (ctrl.DataBindings.Count > 0) {
        BindingEx be = (BindingEx)ctrl.DataBindings[0];
        return be.IsValid;
      }
      else
        return true;
    }

    public void StopService() {
    }
    #endregion

    #region Class specific
    /// <summary>
    /// For each of the three nag-screen thresholds, a null value becomes ulong.MaxValue. When the
    /// trial is disabled, a value equal to its default also becomes MaxValue. For example, a
    /// default of 7 with value 7 becomes MaxValue, while a value of 3 is kept.
    /// </summary>
    private void InitTrialPeriod() {
      bool trialEnabled = this.m_TrialPeriod.GetBooleanField("Enabled").Value;
      ComplexField nagScreenFields = this.m_TrialPeriod.GetComplexField("NagScreen");
      string[] fieldNames = new string[] { "NumberOfDaysBeforeLifeTimeExpiration", "NumberOfRunsBeforeExpiration", "NumberOfHoursBeforeExecutionTimeExpiration" };
      foreach (string str in fieldNames) {
        UInt64Field field = nagScreenFields.GetUInt64Field(str);
        if (field.IsNull || (!trialEnabled && (field.Value == field.DefaultValue)))
          field.Value = ulong.MaxValue;
      }
    }

    private void LoadProjectUnsafe(ProtectionSchemaInterfaces.Project proj) {
      this._proj = proj;
      //Init trial control
      BooleanField enabledField = proj.GetBooleanField("Settings/Binding/Hardware/TrialPeriod/Enabled");
      enabledField.AttachControl(ckbEnabled, this.components);
      this.ckbEnabled.Tag = enabledField;
      // Sets the dependent trial controls directly from the loaded value instead of relying on a
      // CheckedChanged event.
      this.EnableTrialControls(enabledField.Value);
      // If the schema allows only the value false for Enabled, the whole key-settings group is
      // disabled and hidden.
      if (enabledField.AllowedValuesSpecified &&
          enabledField.AllowedValues.Count == 1 &&
          (enabledField.AllowedValues[0] == false)) {
        gbKeySettings.Enabled = false;
        gbKeySettings.Visible = false;
      }
      else {
        gbKeySettings.Enabled = true;
        gbKeySettings.Visible = true;
      }
      BooleanField demoModeEnabled = proj.GetBooleanField("Settings/Binding/Hardware/DemoMode");
      demoModeEnabled.AttachControl(ckbDemoMode, this.components);
      this.ckbDemoMode.Tag = demoModeEnabled;


      if (ckbEnabled.Enabled) {
        UInt64Field lp = proj.GetUInt64Field("Settings/Binding/Hardware/TrialPeriod/Key/LifeTimeLimit");
        StringField lpf = proj.GetStringField("Settings/Binding/Hardware/TrialPeriod/Key/LifeTimeLimitFormat");
        // Binds the day/hour control to the lifetime limit together with its format string.
        GuiManager.AttachDHMControl(dhcPeriod, lp, lpf);
      }

      ComplexField cfSaas = proj.GetComplexField("Settings/Binding/Hardware/AutoActivation");
      StringField strField = cfSaas.GetStringField("ActivationServer");
      strField.AttachControl(eActivationServer, this.components);
      eActivationServer.Tag = strField;
      strField = cfSaas.GetStringField("ActivationServiceName");
      strField.AttachControl(eActivationServiceName, this.components);
      eActivationServiceName.Tag = strField;
      strField = cfSaas.GetStringField("DeactivationServiceName");
      strField.AttachControl(eDeactivationServiceName, this.components);
      eDeactivationServiceName.Tag = strField;
      BooleanField deactivationEnabled = proj.GetBooleanField("Settings/Binding/Hardware/DeactivationEnabled");
      // Fixed from the field's value at load; nothing in this class updates it when that field
      // changes later.
      eDeactivationServiceName.Enabled = deactivationEnabled.Value;
      BooleanField activationFieldsEnabled = cfSaas.GetBooleanField("EnabledActivationFields");
      // The group's enabled state comes from the field's default, not its current value, and is
      // left unchanged when there is no default.
      if (activationFieldsEnabled.HasDefault) {
        gbActivationServiceProxy.Enabled = activationFieldsEnabled.DefaultValue;
      }
      // Hidden whenever the workspace schema name contains "ASProtect".
      if (Controller.WorkspaceDescriptor.SchemaName.Contains("ASProtect"))
        this.gbActivationServiceProxy.Visible = false;

      m_TrialPeriod = proj.GetComplexField("Settings/Binding/Hardware/TrialPeriod");
      this.m_RegKey = proj.GetEnumField("Settings/Binding/UserKey/RegistryKey");
      // Must follow the assignment of m_TrialPeriod just above, which InitTrialPeriod reads.
      InitTrialPeriod();

      this.AttachToSchemaObjectParams(proj);
      this.AttachToSchemaParams(proj);
      // BeginItemsChange and EndItemsChange bracket clearing and refilling the advanced tree.
      this.tpvAdvanced.BeginItemsChange();
      this.tpvAdvanced.ClearAll();
      this.m_APOFolder = proj.GetFolder("HardwareBindingOptions");
      this.m_APOFolder.VisualizeFolder(this.m_Visualizer, this.components);
      this.tpvAdvanced.EndItemsChange();
    }

    private void OnBindingChanged(Field field) {
      ProtectionSchemaInterfaces.UInt32Field bind = (ProtectionSchemaInterfaces.UInt32Field)field;
      // Mask 0x2a tests bits 1, 3 and 5 (values 2, 8 and 32). A value of 8 makes the service
      // visible; a value of 5 (bits 0 and 2) hides it.
      ServiceVisible = ((bind.Value & 0x2a) != 0);
    }

    private void EnableTrialControls(bool enabled) {
      labKeyLifeTime.Enabled = enabled;
      dhcPeriod.Enabled = enabled;
      btnMoreOptions.Enabled = enabled;
    }

    private void ckbEnabled_CheckedChanged(object sender, EventArgs e) {
      EnableTrialControls(ckbEnabled.Checked);
    }

    /// <summary>
    /// The dialog edits a clone, so Cancel leaves the trial settings untouched; OK copies the
    /// values back. Its controls are disabled when the registry-key enum's string is
    /// "localMachine".
    /// </summary>
    private void btnMoreOptions_Click(object sender, EventArgs e) {
      ComplexField cf = this.m_TrialPeriod.Clone() as ComplexField;
      KeyOptionsDialog kod = new KeyOptionsDialog(this.m_Features);
      kod.DisableControls = (this.m_RegKey.Value.String == "localMachine");
      kod.Field = cf;
      if (kod.ShowDialog() == DialogResult.OK) {
        m_TrialPeriod.CopyValueFrom(cf, false);
      }
    }

    private void btnActivationPages_Click(object sender, EventArgs e) {
      // As with the key options, the dialog edits a clone and only OK copies the pages back.
      ComplexField autoActivation = this._proj.GetComplexField("Settings/Binding/Hardware/AutoActivation");
      ComplexField cf = autoActivation.Clone() as ComplexField;
      ActivationPagePropertiesDialog dlg = new ActivationPagePropertiesDialog();
      dlg.ManualField = cf;
      if (dlg.ShowDialog() == DialogResult.OK)
        autoActivation.CopyValueFrom(cf, false);
    }

    /// <summary>
    /// The Tag is set before item.Checked, because setting Checked raises ItemCheck.
    /// OnObjectParamsItemChecked then finds the same value in the field and makes no prompt.
    /// lvParams rows pass null and get no check state.
    /// </summary>
    private void SetItemParams(ListViewItem item, BooleanField bf, UInt32Field uf) {
      item.SubItems[1].Text = uf.Value.ToString();
      item.SubItems[1].Tag = uf;
      if (bf != null) {
        item.SubItems[2].Tag = bf;
        item.Checked = bf.Value;
      }
    }

    /// <summary>
    /// Row order is fixed: Cpuid, WindowsPid, ComputerName, VolumeSerial, MacAddress, RamSize. Each
    /// row pairs the object's Enabled flag with its weight from KeyVersion1/Weights.
    /// </summary>
    private void AttachToSchemaObjectParams(ProtectionSchemaInterfaces.Project proj) {
      ComplexField bindingObjects = proj.GetComplexField("Settings/Binding/Hardware/BindingObjects");
      ComplexField bindingWeights = proj.GetComplexField("Settings/Binding/Hardware/KeyVersion1/Weights");

      BooleanField bf = bindingObjects.GetBooleanField("Cpuid/Enabled");
      UInt32Field uf = bindingWeights.GetUInt32Field("Cpuid");
      this.SetItemParams(lvObjectParams.Items[0], bf, uf);

      bf = bindingObjects.GetBooleanField("WindowsPid/Enabled");
      uf = bindingWeights.GetUInt32Field("WindowsPid");
      this.SetItemParams(lvObjectParams.Items[1], bf, uf);

      bf = bindingObjects.GetBooleanField("ComputerName/Enabled");
      uf = bindingWeights.GetUInt32Field("ComputerName");
      this.SetItemParams(lvObjectParams.Items[2], bf, uf);

      bf = bindingObjects.GetBooleanField("VolumeSerial/Enabled");
      uf = bindingWeights.GetUInt32Field("VolumeSerial");
      this.SetItemParams(lvObjectParams.Items[3], bf, uf);

      bf = bindingObjects.GetBooleanField("MacAddress/Enabled");
      uf = bindingWeights.GetUInt32Field("MacAddress");
      this.SetItemParams(lvObjectParams.Items[4], bf, uf);

      bf = bindingObjects.GetBooleanField("RamSize/Enabled");
      uf = bindingWeights.GetUInt32Field("RamSize");
      this.SetItemParams(lvObjectParams.Items[5], bf, uf);
    }

    /// <summary>
    /// Rows 0 to 3 map to MaxAllowedWeight0 through MaxAllowedWeight3 of KeyVersion1.
    /// </summary>
    private void AttachToSchemaParams(ProtectionSchemaInterfaces.Project proj) {
      ComplexField cf = proj.GetComplexField("Settings/Binding/Hardware/KeyVersion1");
      UInt32Field uf = cf.GetUInt32Field("MaxAllowedWeight0");
      this.SetItemParams(lvParams.Items[0], null, uf);

      uf = cf.GetUInt32Field("MaxAllowedWeight1");
      this.SetItemParams(lvParams.Items[1], null, uf);

      uf = cf.GetUInt32Field("MaxAllowedWeight2");
      this.SetItemParams(lvParams.Items[2], null, uf);

      uf = cf.GetUInt32Field("MaxAllowedWeight3");
      this.SetItemParams(lvParams.Items[3], null, uf);

    }

    private void OnObjectParamsItemChecked(object sender, ItemCheckEventArgs a) {
      ListViewItem item = lvObjectParams.Items[a.Index];
      BooleanField bf = (BooleanField)item.SubItems[2].Tag;
      // Only a real change is confirmed. If the user declines, NewValue is reset to CurrentValue,
      // so neither the checkbox nor the field changes.
      if (bf.Value != (a.NewValue == CheckState.Checked)) {
        if (CancelChange())
          a.NewValue = a.CurrentValue;
        else {
          bf.Value = (a.NewValue == CheckState.Checked);
        }
      }
    }

    private void OnObjectParamsValueChange(ListViewItem.ListViewSubItem subitem, string text) {
      UInt32Field uf = (UInt32Field)subitem.Tag;
      // Convert.ToUInt32 throws on text that is not a number in UInt32 range, such as "-1" or
      // "4294967296", and the field is then left unchanged.
      uf.Value = Convert.ToUInt32(text);
    }

    private void OnParamsValueChange(ListViewItem.ListViewSubItem subitem, string text) {
      UInt32Field uf = (UInt32Field)subitem.Tag;
      uf.Value = Convert.ToUInt32(text);
    }

    /// <summary>
    /// Returns true when the user answers No. After one Yes it returns false without asking again.
    /// </summary>
    private bool CancelChange() {
      if (this.isYesClick)
        return false;
      this.isYesClick = (MessageBox.Show(ResManager.GetString("EditObjParamsMessageText"), ResManager.GetString("EditObjParamsMessageTitle"), MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation) == DialogResult.Yes);
      return !this.isYesClick;
    }
    #endregion
  }
}
