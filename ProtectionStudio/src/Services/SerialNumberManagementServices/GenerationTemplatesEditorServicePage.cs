/*
 * Lists the licensing models of the open workspace in a list view and lets the user create, copy,
 * edit and delete them through GenerationTemplateDialog. On Apply, the whole edited collection is
 * sent to SetVisibleTemplatesService. Initialize must run first: it decides role and schema
 * visibility, takes the model, feature and restriction collections from the workspace, and loads
 * the geo-restriction lookup table from XML. LoadProject then ties page visibility to the
 * project's initialization-type bit field. Edits change m_Models locally and enable Apply;
 * StopService refuses to stop while Apply is still enabled, and a successful Apply replaces
 * m_Models and rebuilds the list.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Threading;
using System.Xml;
using System.IO;

using CommonLibrary;
using CommonLibrary.Gui;
using Interfaces.ProtectionSchema;
using ProtectionStudio.MessageEditor;

using TeltaTix.SharedData;

namespace ProtectionStudio.Services.SerialNumberManagementServices
{
    public class GenerationTemplatesEditorServicePage : UserControl, IService
    {
        /// <summary>
        /// Text of TemplateDescription.rtf, read in the constructor; Initialize cuts it short for
        /// non-corporative schemas.
        /// </summary>
        private string m_TemplateDescription = string.Empty;
        private string m_ChooseTemplateCaption = string.Empty;
        
        /// <summary>
        /// Set in Initialize from the workspace roles and schema name; LoadProject and CloseProject
        /// act only when both visibility flags are true.
        /// </summary>
        private bool m_VisibleByRole = false;
        private bool m_VisibleBySchema = false;
        /// <summary>
        /// Backing field of ServiceVisible, driven by the initialization-type bits in
        /// OnBindingChange.
        /// </summary>
        private bool m_ServiceVisible = false;
        /// <summary>
        /// True only for the schema named exactly "SF Corporative"; it is passed to every
        /// GenerationTemplateDialog and decides whether the description text is trimmed.
        /// </summary>
        private bool m_SchemaCorporative = false;

        private PageType m_GUID = PageType.GenerationTemplates;
        private PageType m_ParentGUID = PageType.SNManagement;

        /// <summary>
        /// Project field watched for binding changes; assigned and subscribed in LoadProject,
        /// unsubscribed in CloseProject.
        /// </summary>
        private UInt32Field m_InitTypes = null;

        private FeatureCollection m_Features = null;
        private LicensingModelsCollection m_Models = null;
        private LicensingRestrictions m_Restrictions = null;

        /// <summary>
        /// Geo-restriction records from GeoRestrictions.xml keyed by id; FillDescription resolves
        /// restriction ids to names through it, and it is passed to each GenerationTemplateDialog.
        /// </summary>
        private Dictionary<int, GeoRestrictionItem> m_AvailableRestrictions = new Dictionary<int, GeoRestrictionItem>();
        
        /// <summary>
        /// Identifier of the current Apply run; OnNewLogEvent ignores log events tagged with any
        /// other id, and m_Id is incremented on each Apply so every run gets a new identifier.
        /// </summary>
        private string m_ProcessId = string.Empty;
        private int    m_Id = 0;

        #region Constructors
        public GenerationTemplatesEditorServicePage()
        {
            // The UI culture is set before InitializeComponent so the resources applied there are
            // resolved for the application's culture.
            Thread.CurrentThread.CurrentUICulture = Application.CurrentCulture;

            InitializeComponent();

            // The description file must exist under Controller.RtfPath; if it is missing,
            // StreamReader throws and the constructor fails.
            using (StreamReader sr = new StreamReader(Controller.RtfPath + "TemplateDescription.rtf"))
            {
                m_TemplateDescription = sr.ReadToEnd();
            }
            m_ChooseTemplateCaption = ResManager.ChooseTemplateCaption;
        }
        #endregion

        #region IService Members

        public PageType GUID
        {
            get { return m_GUID; }
        }
        public PageType ParentGUID
        {
            get { return m_ParentGUID; }
        }
        public int ImageIndex
        {
            get { return (int)IconsIndex.GenerationTemplates; }
        }
        public int PagePosition
        {
            get { return 0; }
        }
        public int MenuItemPosition
        {
            get { return (int)SnMenuStructure.GenerationTemplates; }
        }
        public UserControl Page
        {
            get { return this; }
        }
        public ExitCodes ExitCode
        {
            get { return ExitCodes.None; }
        }
        /// <summary>
        /// The setter raises ServiceVisibleChanged only when the value actually changes, so
        /// repeated binding updates with the same result raise no event.
        /// </summary>
        public bool ServiceVisible
        {
            get { return m_ServiceVisible;}
            private set 
            {
                if (m_ServiceVisible != value)
                {
                    m_ServiceVisible = value;
                    if(ServiceVisibleChanged != null)
                        ServiceVisibleChanged(this);
                }
            }
        }

        public event OnBuildProject            BuildProject;
        public event OnServiceVisibleChanged   ServiceVisibleChanged;

        public void Initialize(IWorkspaceDescriptor info, bool commandLineSupport)
        {
            // Any one of these four roles is enough for the page to be shown.
            m_VisibleByRole   = info.RolesId.Contains((int)DefaultRolesId.TemplatesGenerationService) ||
                                info.RolesId.Contains((int)DefaultRolesId.DefaultSerialNumbersManagementService) ||
                                info.RolesId.Contains((int)DefaultRolesId.SavingSerialNumbersService) ||
                                info.RolesId.Contains((int)DefaultRolesId.AdministrationService);

            // Schemas whose name starts with ASProtect hide the page, and LoadProject then skips
            // binding tracking.
            m_VisibleBySchema = !info.SchemaName.StartsWith("ASProtect");
            m_SchemaCorporative = info.SchemaName == "SF Corporative";

            // Without models the method stops here, so the list stays empty and no geo
            // restrictions are loaded.
            if (info.Models == null) return;
            m_Models = info.Models;
            m_Features = info.Features;
            m_Restrictions = info.Restrictions;
            InitModelList();

            // Outside the corporative schema, the description text is cut right after the first
            // occurrence of GeoRestrictionValue, dropping everything that follows it.
            if (!m_SchemaCorporative)
            {
                int index = m_TemplateDescription.IndexOf("GeoRestrictionValue");
                m_TemplateDescription = m_TemplateDescription.Remove(index + "GeoRestrictionValue".Length);
            }

            XmlDocument doc = new XmlDocument();
            // With no resolver, external entities and DTDs referenced by the XML are not fetched.
            doc.XmlResolver = null;
            doc.Load(Application.StartupPath + "\\Settings\\GeoRestrictions.xml");

            // Each Record child of the document's first node must have id, fullname and shortname
            // elements. The id must parse as an int and be unique, since Dictionary.Add throws on
            // a duplicate key.
            XmlNodeList tempNodes = doc.FirstChild.SelectNodes("Record");
            int id;
            GeoRestrictionItem item;
            foreach (XmlNode node in tempNodes)
            {
                id = Convert.ToInt32(node["id"].InnerXml);
                item = new GeoRestrictionItem(id, node["fullname"].InnerXml, node["shortname"].InnerXml);
                m_AvailableRestrictions.Add(id, item);
            }
        }

        public void LoadProject(IProjectDescriptor proj)
        {
            if (m_VisibleByRole && m_VisibleBySchema)
            {
                // The field is subscribed and then handled once directly, so visibility matches
                // the current value before any change happens.
                m_InitTypes = proj.Project.GetUInt32Field("Settings/Binding/InitializationTypes");
                m_InitTypes.FieldValueChanged += OnBindingChange;
                OnBindingChange(m_InitTypes);
            }
        }
    
        public void CloseProject()
        {
            if (m_VisibleByRole && m_VisibleBySchema)
            {
                // This uses the same condition as LoadProject, so the handler is removed only when
                // it was added.
                m_InitTypes.FieldValueChanged -= OnBindingChange;
            }
        }

        public void Activate()
        {
            Controller.HelpFileName = "GenerationTemplatesEditorService.htm";
        }

        public void ExecuteProcess()
        {
           
        }
        
        public bool ExecuteProcessByCommandLine(CommandLineArgs args)
        {
            return false;
        }

        public ErrorInformation[] CheckForErrors(ServiceType type)
        {
            return null;
        }
        
        /// <summary>
        /// An enabled Apply button means the list holds edits not yet sent; throwing
        /// ServiceException with this resource key blocks the stop.
        /// </summary>
        public void StopService()
        {
            if(btnApply.Enabled)
                throw new ServiceException("ConfirmCloseAppWithNotApplyedTemplates");
        }
        #endregion

        /// <summary>
        /// Shows the service when at least one of the DllFile, OcxFile or SerialFile bits is set.
        /// For example, a value holding only the SerialFile bit gives true, and zero gives false.
        /// </summary>
        private void OnBindingChange(Field field)
        {
            UInt32Field types = (UInt32Field)field;
            ServiceVisible = ((types.Value & (uint)InitializationType.DllFile) != 0) ||
                             ((types.Value & (uint)InitializationType.OcxFile) != 0) ||
                             ((types.Value & (uint)InitializationType.SerialFile) != 0);
        }
        /// <summary>
        /// Rebuilds the list from m_Models, tagging each item with its model; the text is Name(Id)
        /// without the asterisk used for unapplied changes. The final call resets the description
        /// and buttons, because clearing leaves no selection.
        /// </summary>
        private void InitModelList()
        {
            lvModelsList.Items.Clear();

            string itemText;
            ListViewItem item;
            foreach (LicensingModel m in m_Models)
            {
                itemText = String.Format("{0}({1})", m.Name, m.Id);
                item = new ListViewItem(itemText, (int)LicensingItemIcons.Template);
                item.Tag = m;
                lvModelsList.Items.Add(item);
            }

            lvModelsList_SelectedIndexChanged(null, null);
        }

        /// <summary>
        /// The context-menu item and the button share one action.
        /// </summary>
        private void tsmi_New_Click    (object sender, EventArgs e)
        {
            OnCreateModel();
        }
        private void btnNew_Click      (object sender, EventArgs e)
        {
            OnCreateModel();
        }

        /// <summary>
        /// Offers to base the new model on the selected one; answering No, or having nothing
        /// selected, starts from an empty LicensingModel.
        /// </summary>
        private void OnCreateModel()
        {
            LicensingModel copyFrom = null;
            if (lvModelsList.SelectedItems.Count != 0)
            {
                String messageText = ResManager.AskNewFromTemplateText;
                String messageTitle = ResManager.AskNewFromTemplateTitle;
                DialogResult result = MessageBox.Show(messageText, messageTitle, 
                                                      MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                if (result == DialogResult.Yes)
                {
                    copyFrom = (lvModelsList.SelectedItems[0].Tag as LicensingModel);
                }
            }

            LicensingModel model = new LicensingModel();
            if (copyFrom != null)
            {
                // Providers are attached to the source before Copy is called, so the copy is taken
                // from a model with default record providers set at each level.
                PrepareModelToCopy(copyFrom);

                model = (LicensingModel)copyFrom.Copy();
                // The copy is made editable, marked as having no generation, and given a blank
                // name to be filled in through the dialog.
                model.Updateable = true;
                model.GenerationExists = false;
                model.Name = " ";
            }

            GenerationTemplateDialog dlg = new GenerationTemplateDialog(m_Features, m_AvailableRestrictions, m_SchemaCorporative);
                                     dlg.Restrictions = m_Restrictions;
                                     dlg.Model = model;
            // Only on OK is the model added to both the list and m_Models; Cancel discards it. The
            // trailing asterisk marks the item as unapplied until InitModelList rebuilds the list
            // after Apply.
            if (dlg.ShowDialog() == DialogResult.OK)
            {
                String itemText = string.Format("{0} ({1})*", model.Name, model.Id);
                ListViewItem item = new ListViewItem(itemText, (int)LicensingItemIcons.Template);
                item.Tag = model;
                lvModelsList.Items.Add(item);

                m_Models.Add(model);

                tsmi_Apply.Enabled = btnApply.Enabled = true;
            }
        }
        /// <summary>
        /// Sets the default record data provider on the model, on its serial-number parameters and
        /// on each of its geo restrictions, and sets the default recordset provider on the
        /// geo-restriction collection.
        /// </summary>
        private void PrepareModelToCopy(LicensingModel model)
        {
            model.IRecordDataProvider = DataAccessLayer.Common.Database.DefaultRecordDataProvider;

            model.SerialNumberParams.IRecordDataProvider = DataAccessLayer.Common.Database.DefaultRecordDataProvider;
            model.SerialNumberParams.GeoRestrictions.IRecordsetDataProvider = DataAccessLayer.Common.Database.DefaultRecordsetDataProvider;
            foreach (GeoRestriction restrict in model.SerialNumberParams.GeoRestrictions)
                restrict.IRecordDataProvider = DataAccessLayer.Common.Database.DefaultRecordDataProvider;            
        }

        private void lvModelsList_DoubleClick(object sender, EventArgs e)
        {
            // Double-click goes through the same guard as the Edit button, which is enabled only
            // when exactly one item is selected.
            if (btnEdit.Enabled) 
                OnEditModel();
        }

        private void tsmi_Edit_Click    (object sender, EventArgs e)
        {
            OnEditModel();
        }
        private void btnEdit_Click      (object sender, EventArgs e)
        {
            OnEditModel();
        }

        /// <summary>
        /// Expects exactly one selected item. A model that is not updateable, or that already has a
        /// generation, is not edited directly: after a Yes the user edits a fresh copy that is
        /// appended on OK, while No aborts. Other models are edited in place and their existing
        /// item is relabelled.
        /// </summary>
        private void OnEditModel()
        {
            ListViewItem item = lvModelsList.SelectedItems[0];
            
            LicensingModel model = (LicensingModel)item.Tag;
            LicensingModel newModel;
            ListViewItem newItem;
            bool addNew = false;
            if (!model.Updateable  || model.GenerationExists)
            {
                string messageText, messageTitle;
                if (!model.Updateable)
                {
                    messageText = ResManager.ErrorUpdateText;
                    messageTitle = ResManager.ErrorUpdateTitle;
                }
                else
                {
                    messageText = ResManager.ErrorGenerationExistText;
                    messageTitle = ResManager.ErrorGenerationExistTitle;
                }
                DialogResult result = MessageBox.Show(messageText, messageTitle,
                                                      MessageBoxButtons.YesNo,
                                                      MessageBoxIcon.Question);
                if (result == DialogResult.No)
                    return;

                PrepareModelToCopy(model);

                newModel = (LicensingModel)model.Copy();
                newModel.Name = " ";
                newModel.Updateable = true;
                newModel.GenerationExists = false;

                newItem = new ListViewItem(string.Empty, (int)LicensingItemIcons.Template);
                newItem.Tag = newModel;
                addNew = true;
            }
            else
            {
                newModel = model;
                newItem = item;
            }
            
            GenerationTemplateDialog dlg = new GenerationTemplateDialog(m_Features, m_AvailableRestrictions, m_SchemaCorporative);
                                     dlg.Restrictions = m_Restrictions;
                                     dlg.Model = newModel;
            if (dlg.ShowDialog() == DialogResult.OK)
            {
                // On OK the item text gains the asterisk, a copy is appended to m_Models and the
                // list, Apply is enabled and the description is refreshed.
                newItem.Text = string.Format("{0} ({1})*", newModel.Name, newModel.Id);
                if (addNew)
                {
                    m_Models.Add(newModel);
                    lvModelsList.Items.Add(newItem);
                }

                tsmi_Apply.Enabled = btnApply.Enabled = true;
                FillDescription();
            }
        }

        private void tsmi_Delete_Click  (object sender, EventArgs e)
        {
            OnDeleteModel();
        }
        private void btnDelete_Click    (object sender, EventArgs e)
        {
            OnDeleteModel();
        }

        /// <summary>
        /// Deletes the selected model after confirmation; the Delete controls are enabled only for
        /// an updateable model without a generation. Removal stays local until Apply sends
        /// m_Models.
        /// </summary>
        private void OnDeleteModel()
        {
            String messageText = ResManager.ConfirmDeleteTemplateText;
            String messageTitle    = ResManager.ConfirmDeleteTemplateTitle;
            DialogResult result = MessageBox.Show(messageText, messageTitle,
                                                  MessageBoxButtons.YesNo, MessageBoxIcon.Question);
            if (result == DialogResult.No)
                return;

            ListViewItem item = lvModelsList.SelectedItems[0];
            LicensingModel model = item.Tag as LicensingModel;

            m_Models.Remove(model);
            item.Remove();

            tsmi_Apply.Enabled = btnApply.Enabled = true;
        }

        /// <summary>
        /// Edit needs exactly one selected item; Delete also needs that model to be updateable with
        /// no generation. InitModelList calls this with null arguments.
        /// </summary>
        private void lvModelsList_SelectedIndexChanged(object sender, EventArgs e)
        {
            FillDescription();

            btnEdit.Enabled = tsmi_Edit.Enabled = (lvModelsList.SelectedItems.Count == 1);
            if (btnEdit.Enabled)
            {
                LicensingModel model = (LicensingModel)lvModelsList.SelectedItems[0].Tag;
                tsmi_Delete.Enabled = btnDelete.Enabled = (model.Updateable && !model.GenerationExists);
            }
            else
            {
                btnDelete.Enabled = tsmi_Delete.Enabled = false;
            }
        }

        /// <summary>
        /// Clears every value label when nothing is selected; otherwise shows the parameters of the
        /// first selected model.
        /// </summary>
        private void FillDescription()
        {
            if (lvModelsList.SelectedItems.Count == 0)
            {
                lblTemplateName.Text = string.Empty;
                lblActivationsMaxNumber.Text = string.Empty;
                lblComputersNumber.Text = string.Empty;
                lblSNLifetime.Text = string.Empty;
                lblRegionalRestrictions.Text = string.Empty;
                lblMaxNumberConnComp.Text = string.Empty;
            }
            else
            {
                LicensingModel model = (LicensingModel)lvModelsList.SelectedItems[0].Tag;

                lblTemplateName.Text = model.Name;
                lblActivationsMaxNumber.Text = model.SerialNumberParams.MaxActivations.ToString();
                lblComputersNumber.Text = model.SerialNumberParams.MachineCount.ToString();
                lblSNLifetime.Text = model.SerialNumberParams.SnLifetimeMinutes.ToString();

                // This stays as the null-value text when the model has no geo restrictions.
                string geoRestrictText = ResManager.NullValueString;

                GeoRestriction[] geoRestrictions = (GeoRestriction[])model.SerialNumberParams.GeoRestrictions.ToArray(typeof(GeoRestriction[]));
                if (geoRestrictions.Length != 0)
                {
                    geoRestrictText = string.Empty;
                    // Shows at most three names. With five restrictions named A to E the text
                    // becomes "A, B, C, ..."; with two it becomes "A, B" once the trailing comma
                    // and space are trimmed.
                    for (int i = 0; i < 3 && i < geoRestrictions.Length; i++)
                    {
                        // When fkGeoLocation is 1, the fkGeoRegion id is looked up instead. Either
                        // id must be present in m_AvailableRestrictions, or the indexer throws
                        // KeyNotFoundException.
                        int index = (geoRestrictions[i].fkGeoLocation == 1 ? geoRestrictions[i].fkGeoRegion : geoRestrictions[i].fkGeoLocation);
                        string country = m_AvailableRestrictions[index].FullName;
                        geoRestrictText += string.Format("{0}, ", country);
                    }
                    if (geoRestrictions.Length > 3)
                        geoRestrictText += "...";
                    else
                        geoRestrictText = geoRestrictText.TrimEnd(new char[] { ' ', ',' });
                }
                lblRegionalRestrictions.Text = geoRestrictText;
                lblMaxNumberConnComp.Text = model.SerialNumberParams.UserDefinedValue.ToString();
            }
        }
        #region Applying
        private void tsmi_Apply_Click            (object sender, EventArgs e)
        {
            OnApplyModelList();
        }
        private void btnApply_Click              (object sender, EventArgs e)
        {
            OnApplyModelList();
        }

        /// <summary>
        /// Apply is disabled up front and turned back on only if the service throws, so a failed
        /// run leaves the edits pending.
        /// </summary>
        private void OnApplyModelList()
        {
            tsmi_Apply.Enabled = btnApply.Enabled = false;
            using (WaitCursorControl cur = new WaitCursorControl(this))
            {
                try
                {
                    // The process id is built from this page's format and the post-incremented
                    // counter, so the first run uses 0 and the next uses 1.
                    m_ProcessId = String.Format(ResManager.GetProcessFormat(this.GUID), m_Id++);

                    SetVisibleTemplatesService service = new SetVisibleTemplatesService(m_ProcessId);
                    // Log events raised during Execute are shown as message boxes by
                    // OnNewLogEvent. The finally block detaches it even on failure, since a new
                    // delegate to the same method and target compares equal.
                    Log.NewLogEvent += new Log.OnLogDebugEvent(OnNewLogEvent);
                    // The returned collection replaces m_Models, and InitModelList redraws the
                    // list from it, dropping the asterisks.
                    m_Models = service.Execute(m_Models);

                    InformationManager.AddResourceMessage("TemplatesSetSuccessfulText", m_ProcessId,
                                                          Log.MessageCategory.Information );
                    InitModelList();
                }
                catch (Exception ex)
                {
                    String message = ResManager.GetTextByException(ex);
                    InformationManager.AddMessage(message, m_ProcessId, Log.MessageCategory.Error);
                    tsmi_Apply.Enabled = btnApply.Enabled = true;
                }
                finally
                {
                    Log.NewLogEvent -= new Log.OnLogDebugEvent(OnNewLogEvent);
                }
            }
        }
        
        /// <summary>
        /// Handles only events of the current run, shows each as an error or information box, and
        /// marks it handled.
        /// </summary>
        private void OnNewLogEvent(Log.LogEventArgs arg)
        {
            if (arg.ProcessId != m_ProcessId)
                return;

            if (arg.MessageCategory == Log.MessageCategory.Error)
                MessageBox.Show(arg.Message, ResManager.MessageBoxDefault, 
                                MessageBoxButtons.OK, MessageBoxIcon.Error);
            else
                MessageBox.Show(arg.Message, ResManager.MessageBoxDefault,
                                MessageBoxButtons.OK, MessageBoxIcon.Information);

            arg.Handled = true;
        }

        #endregion
        private void GenerationTemplatesEditorServicePage_Load(object sender, EventArgs e)
        {

        }

        #region Component Designer generated code

        /// <summary>
        /// Holds the context menu and image list created with it; Dispose releases them.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private System.Windows.Forms.GroupBox gbDescription;
        private System.Windows.Forms.Button btnDelete;
        private System.Windows.Forms.Button btnEdit;
        private System.Windows.Forms.Button btnNew;
        /// <summary>
        /// Each item's Tag is a LicensingModel, which OnEditModel, OnDeleteModel and
        /// FillDescription cast back.
        /// </summary>
        private System.Windows.Forms.ListView lvModelsList;
        private System.Windows.Forms.ImageList ModelsIcons;
        private System.Windows.Forms.Button btnApply;
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip;
        private System.Windows.Forms.ToolStripMenuItem tsmi_New;
        private System.Windows.Forms.ToolStripMenuItem tsmi_Edit;
        private System.Windows.Forms.ToolStripMenuItem tsmi_Delete;
        private System.Windows.Forms.ToolStripSeparator tss_Separator;
        private System.Windows.Forms.ToolStripMenuItem tsmi_Apply;
        private System.Windows.Forms.Label lblTemplateName;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label lblRegionalRestrictions;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Label lblSNLifetime;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label lblComputersNumber;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label lblActivationsMaxNumber;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.Label lblMaxNumberConnComp;
        private System.Windows.Forms.Label label7;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the controls, taking texts and layout from the resources. The list view allows
        /// only one selection, which OnEditModel and OnDeleteModel rely on when they read
        /// SelectedItems[0]. The context menu offers the same New, Edit, Delete and Apply actions
        /// as the buttons.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(GenerationTemplatesEditorServicePage));
            this.gbDescription = new System.Windows.Forms.GroupBox();
            this.lblMaxNumberConnComp = new System.Windows.Forms.Label();
            this.label7 = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.lblTemplateName = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.lblRegionalRestrictions = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.lblSNLifetime = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.lblComputersNumber = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.lblActivationsMaxNumber = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.btnDelete = new System.Windows.Forms.Button();
            this.btnEdit = new System.Windows.Forms.Button();
            this.btnNew = new System.Windows.Forms.Button();
            this.lvModelsList = new System.Windows.Forms.ListView();
            this.contextMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.tsmi_New = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmi_Edit = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmi_Delete = new System.Windows.Forms.ToolStripMenuItem();
            this.tss_Separator = new System.Windows.Forms.ToolStripSeparator();
            this.tsmi_Apply = new System.Windows.Forms.ToolStripMenuItem();
            this.ModelsIcons = new System.Windows.Forms.ImageList(this.components);
            this.btnApply = new System.Windows.Forms.Button();
            this.gbDescription.SuspendLayout();
            this.contextMenuStrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // gbDescription
            // 
            this.gbDescription.AccessibleDescription = null;
            this.gbDescription.AccessibleName = null;
            resources.ApplyResources(this.gbDescription, "gbDescription");
            this.gbDescription.BackgroundImage = null;
            this.gbDescription.Controls.Add(this.lblMaxNumberConnComp);
            this.gbDescription.Controls.Add(this.label7);
            this.gbDescription.Controls.Add(this.label6);
            this.gbDescription.Controls.Add(this.lblTemplateName);
            this.gbDescription.Controls.Add(this.label1);
            this.gbDescription.Controls.Add(this.lblRegionalRestrictions);
            this.gbDescription.Controls.Add(this.label5);
            this.gbDescription.Controls.Add(this.lblSNLifetime);
            this.gbDescription.Controls.Add(this.label4);
            this.gbDescription.Controls.Add(this.lblComputersNumber);
            this.gbDescription.Controls.Add(this.label3);
            this.gbDescription.Controls.Add(this.lblActivationsMaxNumber);
            this.gbDescription.Controls.Add(this.label2);
            this.gbDescription.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.gbDescription.Font = null;
            this.gbDescription.Name = "gbDescription";
            this.gbDescription.TabStop = false;
            // 
            // lblMaxNumberConnComp
            // 
            this.lblMaxNumberConnComp.AccessibleDescription = null;
            this.lblMaxNumberConnComp.AccessibleName = null;
            resources.ApplyResources(this.lblMaxNumberConnComp, "lblMaxNumberConnComp");
            this.lblMaxNumberConnComp.Font = null;
            this.lblMaxNumberConnComp.Name = "lblMaxNumberConnComp";
            // 
            // label7
            // 
            this.label7.AccessibleDescription = null;
            this.label7.AccessibleName = null;
            resources.ApplyResources(this.label7, "label7");
            this.label7.Name = "label7";
            // 
            // label6
            // 
            this.label6.AccessibleDescription = null;
            this.label6.AccessibleName = null;
            resources.ApplyResources(this.label6, "label6");
            this.label6.Name = "label6";
            // 
            // lblTemplateName
            // 
            this.lblTemplateName.AccessibleDescription = null;
            this.lblTemplateName.AccessibleName = null;
            resources.ApplyResources(this.lblTemplateName, "lblTemplateName");
            this.lblTemplateName.Font = null;
            this.lblTemplateName.Name = "lblTemplateName";
            // 
            // label1
            // 
            this.label1.AccessibleDescription = null;
            this.label1.AccessibleName = null;
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // lblRegionalRestrictions
            // 
            this.lblRegionalRestrictions.AccessibleDescription = null;
            this.lblRegionalRestrictions.AccessibleName = null;
            resources.ApplyResources(this.lblRegionalRestrictions, "lblRegionalRestrictions");
            this.lblRegionalRestrictions.Font = null;
            this.lblRegionalRestrictions.Name = "lblRegionalRestrictions";
            // 
            // label5
            // 
            this.label5.AccessibleDescription = null;
            this.label5.AccessibleName = null;
            resources.ApplyResources(this.label5, "label5");
            this.label5.Name = "label5";
            // 
            // lblSNLifetime
            // 
            this.lblSNLifetime.AccessibleDescription = null;
            this.lblSNLifetime.AccessibleName = null;
            resources.ApplyResources(this.lblSNLifetime, "lblSNLifetime");
            this.lblSNLifetime.Font = null;
            this.lblSNLifetime.Name = "lblSNLifetime";
            // 
            // label4
            // 
            this.label4.AccessibleDescription = null;
            this.label4.AccessibleName = null;
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // lblComputersNumber
            // 
            this.lblComputersNumber.AccessibleDescription = null;
            this.lblComputersNumber.AccessibleName = null;
            resources.ApplyResources(this.lblComputersNumber, "lblComputersNumber");
            this.lblComputersNumber.Font = null;
            this.lblComputersNumber.Name = "lblComputersNumber";
            // 
            // label3
            // 
            this.label3.AccessibleDescription = null;
            this.label3.AccessibleName = null;
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // lblActivationsMaxNumber
            // 
            this.lblActivationsMaxNumber.AccessibleDescription = null;
            this.lblActivationsMaxNumber.AccessibleName = null;
            resources.ApplyResources(this.lblActivationsMaxNumber, "lblActivationsMaxNumber");
            this.lblActivationsMaxNumber.Font = null;
            this.lblActivationsMaxNumber.Name = "lblActivationsMaxNumber";
            // 
            // label2
            // 
            this.label2.AccessibleDescription = null;
            this.label2.AccessibleName = null;
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // btnDelete
            // 
            this.btnDelete.AccessibleDescription = null;
            this.btnDelete.AccessibleName = null;
            resources.ApplyResources(this.btnDelete, "btnDelete");
            this.btnDelete.BackgroundImage = null;
            this.btnDelete.Font = null;
            this.btnDelete.Name = "btnDelete";
            this.btnDelete.Click += new System.EventHandler(this.btnDelete_Click);
            // 
            // btnEdit
            // 
            this.btnEdit.AccessibleDescription = null;
            this.btnEdit.AccessibleName = null;
            resources.ApplyResources(this.btnEdit, "btnEdit");
            this.btnEdit.BackgroundImage = null;
            this.btnEdit.Font = null;
            this.btnEdit.Name = "btnEdit";
            this.btnEdit.Click += new System.EventHandler(this.btnEdit_Click);
            // 
            // btnNew
            // 
            this.btnNew.AccessibleDescription = null;
            this.btnNew.AccessibleName = null;
            resources.ApplyResources(this.btnNew, "btnNew");
            this.btnNew.BackgroundImage = null;
            this.btnNew.Font = null;
            this.btnNew.Name = "btnNew";
            this.btnNew.Click += new System.EventHandler(this.btnNew_Click);
            // 
            // lvModelsList
            // 
            this.lvModelsList.AccessibleDescription = null;
            this.lvModelsList.AccessibleName = null;
            resources.ApplyResources(this.lvModelsList, "lvModelsList");
            this.lvModelsList.BackgroundImage = null;
            this.lvModelsList.ContextMenuStrip = this.contextMenuStrip;
            this.lvModelsList.Font = null;
            this.lvModelsList.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
            this.lvModelsList.HideSelection = false;
            this.lvModelsList.MultiSelect = false;
            this.lvModelsList.Name = "lvModelsList";
            this.lvModelsList.ShowItemToolTips = true;
            this.lvModelsList.SmallImageList = this.ModelsIcons;
            this.lvModelsList.UseCompatibleStateImageBehavior = false;
            this.lvModelsList.View = System.Windows.Forms.View.List;
            this.lvModelsList.SelectedIndexChanged += new System.EventHandler(this.lvModelsList_SelectedIndexChanged);
            this.lvModelsList.DoubleClick += new System.EventHandler(this.lvModelsList_DoubleClick);
            // 
            // contextMenuStrip
            // 
            this.contextMenuStrip.AccessibleDescription = null;
            this.contextMenuStrip.AccessibleName = null;
            resources.ApplyResources(this.contextMenuStrip, "contextMenuStrip");
            this.contextMenuStrip.BackgroundImage = null;
            this.contextMenuStrip.Font = null;
            this.contextMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsmi_New,
            this.tsmi_Edit,
            this.tsmi_Delete,
            this.tss_Separator,
            this.tsmi_Apply});
            this.contextMenuStrip.Name = "contextMenuStrip";
            // 
            // tsmi_New
            // 
            this.tsmi_New.AccessibleDescription = null;
            this.tsmi_New.AccessibleName = null;
            resources.ApplyResources(this.tsmi_New, "tsmi_New");
            this.tsmi_New.BackgroundImage = null;
            this.tsmi_New.Name = "tsmi_New";
            this.tsmi_New.ShortcutKeyDisplayString = null;
            this.tsmi_New.Click += new System.EventHandler(this.tsmi_New_Click);
            // 
            // tsmi_Edit
            // 
            this.tsmi_Edit.AccessibleDescription = null;
            this.tsmi_Edit.AccessibleName = null;
            resources.ApplyResources(this.tsmi_Edit, "tsmi_Edit");
            this.tsmi_Edit.BackgroundImage = null;
            this.tsmi_Edit.Name = "tsmi_Edit";
            this.tsmi_Edit.ShortcutKeyDisplayString = null;
            this.tsmi_Edit.Click += new System.EventHandler(this.tsmi_Edit_Click);
            // 
            // tsmi_Delete
            // 
            this.tsmi_Delete.AccessibleDescription = null;
            this.tsmi_Delete.AccessibleName = null;
            resources.ApplyResources(this.tsmi_Delete, "tsmi_Delete");
            this.tsmi_Delete.BackgroundImage = null;
            this.tsmi_Delete.Name = "tsmi_Delete";
            this.tsmi_Delete.ShortcutKeyDisplayString = null;
            this.tsmi_Delete.Click += new System.EventHandler(this.tsmi_Delete_Click);
            // 
            // tss_Separator
            // 
            this.tss_Separator.AccessibleDescription = null;
            this.tss_Separator.AccessibleName = null;
            resources.ApplyResources(this.tss_Separator, "tss_Separator");
            this.tss_Separator.Name = "tss_Separator";
            // 
            // tsmi_Apply
            // 
            this.tsmi_Apply.AccessibleDescription = null;
            this.tsmi_Apply.AccessibleName = null;
            resources.ApplyResources(this.tsmi_Apply, "tsmi_Apply");
            this.tsmi_Apply.BackgroundImage = null;
            this.tsmi_Apply.Name = "tsmi_Apply";
            this.tsmi_Apply.ShortcutKeyDisplayString = null;
            this.tsmi_Apply.Click += new System.EventHandler(this.tsmi_Apply_Click);
            // 
            // ModelsIcons
            // 
            this.ModelsIcons.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("ModelsIcons.ImageStream")));
            this.ModelsIcons.TransparentColor = System.Drawing.Color.Transparent;
            this.ModelsIcons.Images.SetKeyName(0, "");
            // 
            // btnApply
            // 
            this.btnApply.AccessibleDescription = null;
            this.btnApply.AccessibleName = null;
            resources.ApplyResources(this.btnApply, "btnApply");
            this.btnApply.BackgroundImage = null;
            this.btnApply.Font = null;
            this.btnApply.Name = "btnApply";
            this.btnApply.UseVisualStyleBackColor = true;
            this.btnApply.Click += new System.EventHandler(this.btnApply_Click);
            // 
            // GenerationTemplatesEditorServicePage
            // 
            this.AccessibleDescription = null;
            this.AccessibleName = null;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackgroundImage = null;
            this.Controls.Add(this.gbDescription);
            this.Controls.Add(this.btnDelete);
            this.Controls.Add(this.btnApply);
            this.Controls.Add(this.btnEdit);
            this.Controls.Add(this.btnNew);
            this.Controls.Add(this.lvModelsList);
            this.Font = null;
            this.Name = "GenerationTemplatesEditorServicePage";
            this.Load += new System.EventHandler(this.GenerationTemplatesEditorServicePage_Load);
            this.gbDescription.ResumeLayout(false);
            this.gbDescription.PerformLayout();
            this.contextMenuStrip.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
