/// <summary>
/// Login state store: member ID and login token, with clearData.
/// </summary>
public interface IGraphDogModel
{
	void clearData();
	string getMemberID();
	string getLoginToken();
	void setLoginToken(string tLoginToken);
	void setMemberID(string tMemberID);
}
