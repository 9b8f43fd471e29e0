/// <summary>
/// Sends one command request with game details and URL, answering through callbacks.
/// </summary>
public interface IGraphDogNetworkConnector
{
	void requestCommand(string data, int cmdNo, string gameID, string gameVersion, string url, GraphDog.CommandIDDelegate onCommandID, GraphDog.RequestCallback onResult);
}
