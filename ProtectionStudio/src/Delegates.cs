/*
 * Delegate signatures for the callbacks and events used across the program: coloured text and
 * messages, connection and server-busy notices, workspace info and update steps, download start
 * and end, progress percentages, service visibility, settings and caption changes, and project
 * builds. The internal ones can be used only inside this assembly; the public ones can also appear
 * in public members.
 */
using System.Drawing;
using TeltaTix.SharedData;

namespace ProtectionStudio
{
	internal delegate void AddTextDel( string text, Color col );
	internal delegate void FinishThreadFunctDel( bool errorOccur );

	internal delegate string OnBeginConnect( string server, string login, string password, bool cyclicConnect );
	internal delegate bool OnBeginReceiveInfo( string host, string login, string password, AssignedWorkspace aw );
	/// <summary>
	/// Returns the same UpdateResult type that OnFinishUpdate receives.
	/// </summary>
	internal delegate UpdateResult OnBeginUpdate( string host, string login, string password, int workspaceId );
	/// <summary>
	/// The ServiceType selects the build; args carries any extra values as an object array.
	/// </summary>
	public delegate void OnBuildProject( ServiceType type, params object[] args );
	public delegate void OnCaptionChange( string caption );
	public delegate void OnConnectStarted( string host );
	public delegate void OnConnectionEstablished();
	public delegate void OnDownloadEnd( string fileName );
	public delegate void OnDownloadStart( string fileName );
	internal delegate void OnFinishUpdate( UpdateResult result );
	public delegate void OnNeedRestart();
	public delegate void OnNewMessageAdd( string message, Color textColor );
	public delegate void OnPercentChange( string id, int pos );
	internal delegate void OnRemoveFiles();
	internal delegate void OnReplaceFiles();
	internal delegate string OnSaveConnectionParams( string server, string login, string password );
	public delegate void OnServerBusy( string host );
	public delegate void OnServiceVisibleChanged( IService service );
	internal delegate void OnSetPercent( int value );
	public delegate void OnSettingsChanged();
	public delegate void OnUpdateStart( bool required );
}
