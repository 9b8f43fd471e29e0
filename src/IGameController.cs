using UnityEngine;

public interface IGameController
{
	void sendExceptionLog(string condition, string stackTrace, LogType type);
}
