using System.Collections;

namespace SharedPhidgetsConnector
{
	/// <summary>
	/// The connector's saved configuration: the shared dictionary's address, the auto-reconnect
	/// choice and the web services, each as a WSDescription.
	/// </summary>
	public class ConnectorConfiguration
	{
		public string sharedDictionaryUrl = "";
		public bool autoReconnect;
		public ArrayList webServices = new ArrayList();
	}
}
