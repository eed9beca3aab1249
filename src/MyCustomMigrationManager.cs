/*
 * Logs when a client loses its host and when the host shuts down, then hands both events unchanged
 * to the base NetworkMigrationManager.
 */
using UnityEngine;
using UnityEngine.Networking;

public class MyCustomMigrationManager : NetworkMigrationManager
{
	void Start ()
	{
		
	}

	void Update ()
	{
		
	}

	protected override void OnClientDisconnectedFromHost( NetworkConnection conn, out SceneChangeOption sceneChange)
	{
		Debug.Log("MyCustomMigrationManager: OnClientDisconnectedFromHost");
		base.OnClientDisconnectedFromHost(conn, out sceneChange);
	}

	protected override void OnServerHostShutdown()
	{

		Debug.Log("MyCustomMigrationManager: OnServerHostShutdown");
		base.OnServerHostShutdown();
	}
}
