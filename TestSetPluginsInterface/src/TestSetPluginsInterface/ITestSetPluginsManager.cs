using System;
using System.ServiceModel;
using Utils;
using Utils.ResultsLog;

using UtilsInterfaces;

namespace TestSetPluginsInterface
{
	#region enum TestSetPluginParameterType
	/// <summary>
	/// Kind of value a plugin parameter holds. Unknown comes first, so it is the value of any unset
	/// field. Add new kinds at the end so the existing ones keep their numbers.
	/// </summary>
	public enum TestSetPluginParameterType
	{
		Unknown,
		Bool,
		Number,
		Float,
		String,
	}
	#endregion

	#region interface ITestSetPluginsManager
	/// <summary>
	/// Remoting access to PlugIns
	/// </summary>
	[ServiceContract(Namespace="http://namespaces.pets.intel.com", 
		SessionMode=SessionMode.Required)]
	[ContractServiceName(ServiceName="TestSetPluginsManager")]
	public interface ITestSetPluginsManager : IValidable
	{

		#region TestSetPlugins
		/// <summary>
		/// Getter of all registred TestSesPluginInfo objects
		/// </summary>
		TestSetPluginInfo[] TestSetPlugins
		{ [OperationContract] get; }
		#endregion

		#region GetTestSetPlugin
		/// <summary>
		/// Getter of an especific TestSes PlugIn
		/// </summary>
		[OperationContract]
		TestSetPluginInfo GetTestSetPlugin(string TestSetName);

		#endregion

		#region AddTestSetPlugins
		/// <summary>
		/// This method search de dll files of CLS compliant TestSetPlugins assemblies
		/// and add it to this.
		/// </summary>
		/// <param name="dir"></param>
		void AddTestSetPlugins(string dir);
		#endregion

		#region AddTestSetPlugin
		/// <summary>
		/// Adds an assembly file to this
		/// </summary>
		/// <param name="filename"></param>
		void AddTestSetPlugin(string filename);
		#endregion

		#region GetTestBlocks

		#region GetTestBlocks ( from a Set )
		/// <summary>
		/// This method gets the array of TestBlocks of an specific testset
		/// </summary>
		/// <param name="TestSetName"></param>
		/// <returns></returns>
		[OperationContract]
		string[] GetTestBlocks( string TestSetName );
		#endregion

		#region GetAllTestBlocks
		/// <summary>
		/// This method gets all testblocks of every Testset registred as PlugIn
		/// </summary>
		/// <returns></returns>
		[OperationContract]
		string[] GetAllTestBlocks();

		#endregion

		#endregion

		#region GetParameters

		#region GetParameters from plugin name & TestBlock
		/// <summary>
		/// Gets the parameters from a TestSet&TestBlock query
		/// </summary>
		/// <param name="TestSetName"></param>
		/// <param name="testblockName"></param>
		/// <returns></returns>
		TestSetPluginParameterInfo[] GetTestBlockParameters(
			string TestSetName, string testblockName );
		#endregion

		#region GetParameters from concatenated name ( plug_test.testblock )
		/// <summary>
		/// Gets the parameters from a full testblockname <plugin_name>.<testblock_name>
		/// </summary>
		/// <param name="fullTestblockName"></param>
		/// <returns></returns>
		TestSetPluginParameterInfo[] GetTestBlockParameters( string fullTestblockName );
		#endregion

		#endregion

		#region ExecTestBlock

		#region ExecTestBlock from concatenated name & remote logging
		/// <summary>
		/// Executes a TestBlock with results logging using an existing remote
		/// logger
		/// </summary>
		/// <param name="fulltestblockName">concatenated name plug_test.testblock  </param>
		/// <param name="parameters"></param>
		/// <param name="logger"></param>
		/// <returns></returns>
		bool ExecTestBlock( 
			string fulltestblockName, ref Intel.PeTS.TDK.Parameters parameters,
			ref IResultLogger logger, 
			bool runRemotely );

		#endregion

		#region ExecTestBlock from plugin_name , testblock & local logging
		/// <summary>
		/// Executes a TestBlock with results logging using a localLogger
		/// </summary>
		/// <param name="TestSetName"></param>
		/// <param name="testblockName"></param>
		/// <param name="parameters"></param>
		/// <param name="logger"></param>
		/// <returns></returns>
		bool ExecTestBlock( 
			string TestSetName, 
			string testblockName, ref Intel.PeTS.TDK.Parameters parameters,
			ref IResultLogger logger, bool runRemotely );

		#endregion

		#region ExecTestBlock from plugin_name , testblock & remote logging
		/// <summary>
		/// Executes a TestBlock with results logging using a localLogger
		/// </summary>
		/// <param name="TestSetName"></param>
		/// <param name="testblockName"></param>
		/// <param name="parameters"></param>
		/// <param name="logRecords"></param>
		/// <returns></returns>
		[OperationContract]
		[ServiceKnownType(typeof(LoggerRecord))]
		bool ExecTestBlock( 
			string TestSetName, 
			string testblockName, ref Intel.PeTS.TDK.Parameters parameters,
			out ILoggerRecord[] logRecords, out bool exceptionOccur,
			bool runRemotely );

		#endregion

		#endregion

		#region execution controlling ops

		#region PauseRequest
		/// <summary>
		/// Pause, resume and abort take no arguments and name no testblock, so what they act on
		/// must come from the manager's own state. The contract requires sessions, so the binding
		/// must support them.
		/// </summary>
		[OperationContract]
		void PauseRequest();
		#endregion

		#region ResumeRequest
		[OperationContract]
		void ResumeRequest();
		#endregion

		#region AbortRequest
		[OperationContract]
		void AbortRequest();
		#endregion

		#endregion

		#region GetTestBlockInfo

		#region GetTestBlockInfo( testset_name, testblock_name )
		/// <summary>
		/// This overload is a service operation and the single full-name overload below is not, so
		/// remote callers must pass the testset and testblock names separately. A derived result
		/// such as ExeTestblockInfo can only be sent if the data contract serializer knows its
		/// type.
		/// </summary>
		[OperationContract]
		TestBlockInfo GetTestBlockInfo( string TestSetName, string testblockName );

		#endregion

		#region GetTestBlockInfo( testset_name.testblock_name )
		/// <summary>
		/// Gets the info of a testblock using full name testset_name.testblock_name
		/// </summary>
		/// <param name="fullname"></param>
		/// <returns></returns>
		TestBlockInfo GetTestBlockInfo( string fullname );
		#endregion

		#endregion
	} 
	#endregion
}
