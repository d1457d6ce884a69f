/*
 * Declares the callback signatures and service contracts that a client uses to talk to remoted
 * services, plus two wrappers around XML message bodies. Every service interface extends
 * IDisconnectableService, and most also extend IRemotedService, which adds file upload and
 * download events and an Initialize call taking a RemotedServiceEventProxy and an XML string.
 * Builder-style services add IBuilderService's two message events, and IRemotedServiceFactory
 * creates a service from an interface Type and a language id. BuilderOneWayMessage and
 * BuilderRequestMessage each hold one XmlDocument that is loaded from a string and queried with
 * XPath relative to its root element.
 */
using System;
using System.Text;
using System.Data;

using System.IO;

using System.Xml;

using TeltaTix.SharedData;

namespace Interfaces.ProtectionStudio.Client
{
    public delegate void OnNewMessageReceived(string msg);
    public delegate void OnProcessMessageOneWay(string message);
    /// <summary>
    /// Unlike OnProcessMessageOneWay, this returns a string, so the handler supplies a reply; if
    /// several handlers are attached to one event, invoking it yields only the last handler's
    /// return value.
    /// </summary>
    public delegate string OnProcessMessage(string message);
    public delegate void OnUploadFile(string name, FileWriter2 writer);
    /// <summary>
    /// Because writer is an out parameter, every handler must assign it before returning, or the
    /// handler does not compile.
    /// </summary>
    public delegate void OnDownloadFileStart(string name, out FileWriter2 writer, int size, bool replaceInUseFile);
    public delegate void OnDownloadFileEnd(string name);
    public delegate string OnGetClientRepositoryFolder();
    public delegate void OnReplicateStart();
    public delegate void OnReplicateEnd();
    public delegate void OnUpdateStart(bool requiredUpdate);
    public delegate void OnUpdateEnd();
    public delegate void OnProcessing(string dataSource);

    /// <summary>
    /// Base of every service interface here and of the factory, so any of them can be checked with
    /// Disconnected and closed with Disconnect, whose flag marks a forced disconnect.
    /// </summary>
    public interface IDisconnectableService
    {
        bool Disconnected{ get;}
        void Disconnect(bool forced);
    }

    public interface IRemotedService : IDisconnectableService
    {
        event OnUploadFile evUploadFile;
        event OnDownloadFileStart evDownloadFileStart;
        event OnDownloadFileEnd evDownloadFileEnd;

        void Initialize(RemotedServiceEventProxy proxy, string xml);
    }

    public interface IRemotedServiceFactory : IDisconnectableService
    {
        /// <summary>
        /// The result is typed as IRemotedService, so a caller casts it to the interface it passed
        /// in to reach that service's own members.
        /// </summary>
        IRemotedService CreateService(Type interfaceType, int langId);
    }

    /// <summary>
    /// Listing IDisconnectableService again beside IRemotedService, which already extends it, adds
    /// no members; the same holds for the other interfaces below.
    /// </summary>
    public interface IReplicationService : IRemotedService, IDisconnectableService
    {
        object GetReplicationData(object start);

        /// <summary>
        /// Overload resolution picks this version for a long argument and the object version for
        /// anything else, so the two can return different types for the same start.
        /// </summary>
        long GetReplicationData(long startInFileTime);

        void BeginDistributedTransaction();

        void CommitDistributedTransaction();

        void RollbackDistributedTransaction();

        int ExecuteNonQuery(object query);

        object ExecuteQueryScalar(object query);

        IDataReader ExecuteReader(object query);

        event OnProcessing Processing;
    }

    public interface ISrvManagementService : IRemotedService, IDisconnectableService
    {
        void SynchronizeRepository(ProgramUnit[] referenceUnits);

        event OnReplicateStart ReplicateStart;

        event OnReplicateEnd ReplicateEnd;

        event OnGetClientRepositoryFolder GetClientRepositoryFolder;
    }

    public interface IBuilderService : IRemotedService, IDisconnectableService
    {
        event OnProcessMessageOneWay ProcessMessageOneWay;

        event OnProcessMessage ProcessMessage;
    }


    public interface IExecutableFilesProtectionService : IBuilderService, IRemotedService, IDisconnectableService
    {
        void ProtectFiles();
    }

    public interface ISdkGenerationService : IBuilderService, IRemotedService, IDisconnectableService
    {
        void GenerateSdk();
    }

    public interface IHiddenInfoRemoverGenerationService : IBuilderService, IRemotedService, IDisconnectableService
    {
        void GenerateRemover();
    }

    public interface IRescueCodeGenerationService : IBuilderService, IRemotedService, IDisconnectableService
    {
        string GenerateRescueCode(string hardwareCode, string comments, int targetWorkspace);
    }

    public interface IBuildDriverUpdateService : IBuilderService, IRemotedService, IDisconnectableService
    {
        event OnNewMessageReceived NewMessageReceived;

        void Execute();
    }

    public interface IListAssignedWorkspacesService : IRemotedService, IDisconnectableService
    {
        string GetAssignedWorkspaces();
    }
    
    public interface IErrorReportValidationService : IBuilderService, IRemotedService,IDisconnectableService
    {
       string ValidateInfoBuffer(string infoBuffer, string hardwareCode, int targetWorkspace); 
    }

    public interface IInfoBufferParserService : IRemotedService, IDisconnectableService
    {
        ParsedInfoBuffer ParseInfoBuffer(string infoBuffer, int targetWorkspace);
    }
            
    public interface ISupportService : IRemotedService, IDisconnectableService
    {
        UserInfo[] GetConnectedUsers();

        string GetServerVersion();

        string GetServerState();

        WorkdirFolder GetWorkdirFolder(int workspaceId);

        void GetWorkdirFile(string workdirPath, string localPath);

        void ExecuteTest(string param);
    }

    public interface IUpdateService : IRemotedService, IDisconnectableService
    {
        event OnUpdateStart evUpdateStart;

        event OnUpdateEnd evUpdateEnd;
    }

    public interface IDiscImageProtectionService : IBuilderService, IRemotedService, IDisconnectableService
    {
        void PrepareImage();
    }

    public interface IResourceFileService : IRemotedService, IDisconnectableService
    {
        void DownloadResourceFile();
    }

    public interface IWorkspaceInformationService : IRemotedService, IDisconnectableService
    {
        LicensingModelsCollection GenerationTemplates { get; set; }

        Account MyAccount { get; set; }

        LicensingRestrictions LicensingRestrictions { get; }

        FeatureCollection Features { get; set; }
    }

    public interface IDiscKeyValidationService : IBuilderService, IRemotedService,IDisconnectableService
    {
        bool ValidateKey();
    }
    
    public interface IDiscKeyConversionService : IBuilderService, IRemotedService,IDisconnectableService
    {
       string ConvertDiscKey(SourceKeyOptions sourceKey, int targetWorkspaceId); 
    }
    
    public interface IDiscKeyExtractionService : IBuilderService, IRemotedService, IDisconnectableService
    {
        string ExtractKey();
    }

    public interface IProgress2
    {
        /// <summary>
        /// Byte counts and percentages arrive through separate callbacks.
        /// </summary>
        void OnProgressBytes(int count);

        void OnProgressPercent(double percent);

        ProgressType2 ProgressType { get; }
    }

    /// <summary>
    /// Flags values combine bitwise: All is 3, which is Bytes (1) OR Percent (2), so a test such as
    /// (value &amp; ProgressType2.Bytes) != 0 is true for both Bytes and All; None (0) matches
    /// neither flag.
    /// </summary>
    [Flags]
    public enum ProgressType2
    {
        None = 0,
        Bytes = 1,
        Percent = 2,
        All = 3
    }

    public class BuilderOneWayMessage
    {
        /// <summary>
        /// With XmlResolver set to null, external resources such as DTDs are not resolved when
        /// LoadXml runs.
        /// </summary>
        private XmlDocument m_Xml = new XmlDocument { XmlResolver = null };

        /// <summary>
        /// The constructor is internal, so only code in this assembly can create one; it loads
        /// through the Xml setter, so malformed text throws an XmlException from LoadXml.
        /// </summary>
        internal BuilderOneWayMessage(string xmlBody)
        {
            this.Xml = xmlBody;
        }


        public XmlNode SelectSingleNode(string path)
        {
            // DocumentElement is set once a load succeeds, so paths are relative to the root
            // element, not to the document node.
            return m_Xml.DocumentElement.SelectSingleNode(path);
        }

        public XmlNodeList SelectNodes(string s)
        {
            return m_Xml.DocumentElement.SelectNodes(s);
        }

        public string Xml
        {
            get
            {
                return m_Xml.InnerXml;
            }
            set
            {
                // Each assignment replaces the whole document, dropping any earlier content.
                m_Xml.LoadXml(value);
            }
        }

        public string MessageType
        {
            get
            {
                // The path is relative to the root, so it needs a Message child holding a Type
                // element; for example, with a root of
                // <Msg><Message><Type>Done</Type></Message></Msg> this returns "Done".
                XmlNode typeNode = m_Xml.DocumentElement.SelectSingleNode("Message/Type");
                if (typeNode != null)
                    return typeNode.InnerText;
                else
                    return null;
            }
        }

        public string MessageValue
        {
            get
            {
                // A Value element is ignored when no Type element exists: MessageValue returns
                // null in that case too.
                if (MessageType != null)
                {
                    XmlNode valueNode = m_Xml.DocumentElement.SelectSingleNode("Message/Value");
                    if (valueNode != null)
                        return valueNode.InnerText;
                    return null;
                }
                else
                    return null;
            }
        }

        public override string ToString()
        {
            // Unlike the Xml property, which returns InnerXml, this serializes the document
            // through Save and decodes the bytes as UTF-8.
            using (MemoryStream stream = new MemoryStream())
            {
                m_Xml.Save(stream);

                return Encoding.UTF8.GetString(stream.ToArray());
            }
        }
    }

    /// <summary>
    /// Holds its XML the same way as BuilderOneWayMessage, but offers no MessageType or
    /// MessageValue, so callers read its content with SelectSingleNode or SelectNodes.
    /// </summary>
    public class BuilderRequestMessage
    {
        /// <summary>
        /// Here too, external resources such as DTDs are not resolved, because the resolver is
        /// null.
        /// </summary>
        private XmlDocument m_Xml = new XmlDocument { XmlResolver = null };

        /// <summary>
        /// An invalid body throws an XmlException from LoadXml, raised through the Xml setter.
        /// </summary>
        internal BuilderRequestMessage(string xmlBody)
        {
            this.Xml = xmlBody;
        }

        public XmlNode SelectSingleNode(string path)
        {
            // Queries run against the root element, which is non-null once a load has succeeded.
            return m_Xml.DocumentElement.SelectSingleNode(path);
        }

        public XmlNodeList SelectNodes(string s)
        {
            return m_Xml.DocumentElement.SelectNodes(s);
        }

        public string Xml
        {
            get
            {
                return m_Xml.InnerXml;
            }
            set
            {
                // Loading new text replaces the whole document.
                m_Xml.LoadXml(value);
            }
        }

        public override string ToString()
        {
            // The output comes from Save and is decoded as UTF-8, so it can differ from the Xml
            // property's InnerXml string.
            using (MemoryStream stream = new MemoryStream())
            {
                m_Xml.Save(stream);

                return Encoding.UTF8.GetString(stream.ToArray());
            }
        }
    }

}
