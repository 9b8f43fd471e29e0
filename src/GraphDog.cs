/*
 * Client for a command-based game server. Callers group one or more actions into a CommandsInfo,
 * and command stamps them with device and member fields, AES-encrypts the JSON with secretKey and
 * hands it to the network connector. getRequest decrypts the reply and passes each numbered result
 * to its command's callback. Shared state lives on the lazily created Instance: the model holding
 * memberID and loginToken, deviceToken, cmdNo and cInfoList of requests awaiting replies.
 * setModel, setNetworkConnector and setupServer must run before the first command, since command
 * reads all three.
 */
using System;
using QuabeNex.Variable;
using TaldaRix;
using System.Collections.Generic;
using UnityEngine;
using System.Security.Cryptography;

public class GraphDog 
{
    private static GraphDog current = null;
    /// <summary>
    /// Incremented before each network send, so the first request carries 1.
    /// </summary>
    public int cmdNo;

    private IGraphDogNetworkConnector _networkConnector;
    private IGraphDogModel _model;
    /// <summary>
    /// Keyed by action name; any non-empty set is consumed and cleared by the next
    /// command(CommandsInfo) call.
    /// </summary>
    private Dictionary<string, GraphDogHookData> _hookData;
    /// <summary>
    /// Latches after the first exception, so sendExceptionLog reports only one per GraphDog
    /// instance.
    /// </summary>
    private bool _isSentException;
    /// <summary>
    /// Requests sent but not yet answered, keyed by the ID the connector reports; getRequest
    /// removes each entry when its reply arrives.
    /// </summary>
    public Dictionary<string, CommandsInfo> cInfoList = new Dictionary<string, CommandsInfo>();

    public string deviceToken = string.Empty;

    public GraphDog()
    {
        _hookData = new Dictionary<string, GraphDogHookData>();
    }

    /// <summary>
    /// Builds {"result":{"code":N}}, the shape isSuccess reads. The default is GDSUCCESS (1), so a
    /// hook's resultValueMaker can return makeResultJSONValue() as a fake success.
    /// </summary>
    public static JSONValue makeResultJSONValue(int tResultCode = (int)GDRESULT.GDSUCCESS)
    {
        JSONValue result = new JSONValue();

        JSONValue aObj = new JSONValue();
        aObj["code"].AsInt = tResultCode;
        result["result"].AsObject = aObj;

        return result;
    }

    /// <summary>
    /// Parameters fit Unity's log-message callback, and other log types are ignored. The first
    /// exception goes out as a writelog command with condition and stack trace joined by a dashed
    /// line and no callback; later ones are dropped.
    /// </summary>
    public void sendExceptionLog(string condition, string stackTrace, LogType type)
    {
        if (type == LogType.Exception)
        {
            if (_isSentException == false)
            {
                Instance.command("writelog", JSONValue.Param(
                    "memberID", Instance.getMemberID(),
                    "category", "exception",
                    "input", (condition + "\n--------------------\n" + stackTrace)), null);

            }

            _isSentException = true;
        }
    }

    public void addHook(string tApiName, ResultValueMakerDelegate tResultValueMaker, CallbackReturnCheckerDelegate tCallbackReturnChecker, GraphDogDelegate tHookCallback = null)
    {
        GraphDogHookData hookData = new GraphDogHookData();
        hookData.callbackReturnChecker = tCallbackReturnChecker;
        hookData.resultValueMaker = tResultValueMaker;
        hookData.hookCallback = tHookCallback;

        _hookData[tApiName] = hookData;
    }

    public void clearHook()
    {
        _hookData.Clear();
    }

    public static bool isSuccess(JSONValue v)
    {
        // Any code other than 1, including the network-error code 4, yields false.
        if (v["result"]["code"].AsInt == (int)GraphDog.GDRESULT.GDSUCCESS) // success
        {
            return true;
        }

        return false;
    }

    public static GraphDog Instance
    {
        get
        {
            if (current == null) current = new GraphDog();
            return current;
        }
    }

    private void Awake()
    {
    }

    public void setNetworkConnector(IGraphDogNetworkConnector tNetworkConnector)
    {
        _networkConnector = tNetworkConnector;
    }

    public void clearData()
    {
        _model.clearData();
    }

    public string getMemberID()
    {
        return _model.getMemberID();
    }

    public string getLoginToken()
    {
        return _model.getLoginToken();
    }

    public string gameID { get; set; }
    public string secretKey { get; set; }
    public string gameVersion { get; set; }

    // device info.
    public string storeID { get; set; }
    public string osID { get; set; }
    public string localCode { get; set; }
    public string countryCode { get; set; }

    public string realServerUrl { get; set; }
    public string alphaServerUrl { get; set; }

    public bool isAlpha { get; set; }
    public void setAlpha(bool tIsAlpha)
    {
        isAlpha = tIsAlpha;
    }

    public string getServerUrl()
    {
        if(isAlpha)
        {
            return alphaServerUrl;
        }

        return realServerUrl;
    }


    public void setModel(IGraphDogModel tModel)
    {
        _model = tModel;
    }

    #region setup game data

    /// <summary>
    /// secretKey is also the AES key for both requests and replies, so it has to match the
    /// server's.
    /// </summary>
    public void setupServer(string gameid, string secretkey, string gameversion, string alphaserver, string realserver)
    {
        gameID = gameid;
        secretKey = secretkey;
        gameVersion = gameversion;

        alphaServerUrl = alphaserver;
        realServerUrl = realserver;

    }
    public void setupInfo(string localid, string countryid, string osid, string storeid)
    {
        localCode = localid;
        countryCode = countryid;
        osID = osid;
        storeID = storeid;
    }

    #endregion

    public void command(string action, JSONValue param, GraphDogDelegate func)
    {
        CommandsInfo newCommandInfo = new CommandsInfo();
        newCommandInfo.commands.Add(new CommandParam(action, param, func));
        command(newCommandInfo);
    }

    public void command(CommandsInfo cInfo)
    {
        // Each hooked command gets a fake result from resultValueMaker(param). That result goes to
        // hookCallback if set, or else to the command's own func, and the returned bool is passed
        // to callbackReturnChecker.
        if (_hookData.Count > 0)
        {
            int hookCheckCount = 0;
            foreach (var commandInfo in cInfo.commands)
            {
                if (_hookData.ContainsKey(commandInfo.action))
                {
                    JSONValue hookResult = _hookData[commandInfo.action].resultValueMaker(commandInfo.param);
                    bool hookFuncResult = true;
                    if (_hookData[commandInfo.action].hookCallback == null)
                    {
                        hookFuncResult = commandInfo.func(hookResult);
                    }
                    else
                    {
                        hookFuncResult = _hookData[commandInfo.action].hookCallback(hookResult);
                    }

                    _hookData[commandInfo.action].callbackReturnChecker(hookFuncResult);

                    hookCheckCount++;
                }
            }

            //if all command has replaced to hook method, don't excute connector
            if (hookCheckCount == cInfo.commands.Count)
            {
                _hookData.Clear();
                return;
            }
            else
            {
                _hookData.Clear();
            }
        }

        cmdNo++;
        JSONValue jobj = new JSONValue(JSONValueType.Dict);
        jobj["country"].AsString = countryCode;
        jobj["store"].AsString = storeID;
        // Reads whatever the model holds at send time, which a successful join reply updates.
        jobj["memberID"].AsString = _model.getMemberID();
        jobj["deviceID"].AsString = deviceToken;
        jobj["lang"].AsString = localCode;
        jobj["os"].AsString = osID;
        jobj["log"].AsBool = false;
        jobj["cmdNo"].AsInt = cmdNo;

        int i = 0;
        foreach (var cmd in cInfo.commands)
        {
            // Each command sits under its zero-padded index: the first as "000" with a = action
            // and p = param, the twelfth as "011". getRequest reads the reply under the same keys.
            string cname = i.ToString().PadLeft(3, '0');
            jobj[cname]["a"].AsString = (cmd.action);
            jobj[cname]["p"] = cmd.param;
            i++;
        }

        Debug.Log("cmdno is " + cmdNo.ToString() +"-"+ _model.getMemberID());
        string test = jobj.ToJsonString();
        string result = AESEncrypt128(test, secretKey);
        Debug.Log("cmdenc = " + test);

        // The first callback records cInfo under the connector's ID. getRequest indexes cInfoList
        // directly, so that callback has to have fired for a request before its reply is handled.
        _networkConnector.requestCommand(result, cmdNo, gameID, gameVersion, getServerUrl(), tCommandID =>
        {
            cInfoList.Add(tCommandID, cInfo);
        }, getRequest);
    }

    public void getRequest(string tResult, string tCommandInfoID, int tCommandNo)
    {
        CommandsInfo aCommandInfo = cInfoList[tCommandInfoID];
        cInfoList.Remove(tCommandInfoID);

        // An empty or null reply counts as a network failure. Every command with a callback
        // receives {result:{code:4}} (GDCHECKNETWORK), and the batch is marked failed whatever
        // those callbacks return.
        if (string.IsNullOrEmpty(tResult))
        {
            Debug.Log("graphdog : it's network error");

            var re = new JSONValue(JSONValueType.Dict);
            re["result"]["code"].AsInt = (int)GDRESULT.GDCHECKNETWORK;

            foreach (var cmd in aCommandInfo.commands)
            {
                if (cmd.func != null)
                {
                    cmd.IsSuccess = cmd.func(re);
                }
                else
                {
                    cmd.IsSuccess = true;
                }
            }

            aCommandInfo.IsSuccess = false;

            if (aCommandInfo.resultFunc != null)
            {
                aCommandInfo.resultFunc(aCommandInfo);
            }
        }
        else
        {

            Debug.LogFormat("result : {0}", tResult);
            // Every '#' is stripped before Base64 decoding and decryption with secretKey.
            string tResultTrim = tResult.Replace("#", string.Empty);
            string result = AESDecrypt128(tResultTrim, secretKey);

            JSONValue js = JSONValue.Parse(result);
            Debug.Log("graphdog result ->" + result);

            int i = 0;
            bool retParseningCheck = true;

            foreach (var cmd in aCommandInfo.commands)
            {
                var no = i.ToString().PadLeft(3, '0');
                // join and login results are stored before the caller's callback runs, so that
                // callback already sees the new loginToken, memberID or deviceToken. The
                // deviceToken is then sent as deviceID on later requests.
                if (cmd.action == "join")
                {
                    if (js[no]["result"]["code"].AsInt == (int)GDRESULT.GDSUCCESS) // success
                    {
                        _model.setLoginToken(js[no]["loginToken"].AsString);
                        _model.setMemberID(js[no]["data"]["memberID"].AsString);

                        Debug.Log("graphdog join loginToken" + _model.getLoginToken()+"-"+_model.getMemberID());

                    }
                }
                else if (cmd.action == "login")
                {
                    if (js[no]["result"]["code"].AsInt == (int)GDRESULT.GDSUCCESS) // success
                    {
                        deviceToken = js[no]["data"]["deviceID"].AsString;
                        Debug.Log("graphdog login deviceID" + deviceToken);

                    }
                }

                if (cmd.func != null)
                {
                    cmd.IsSuccess = cmd.func(js[no]);
                }
                else
                {
                    cmd.IsSuccess = true;
                }

                // The batch succeeds only if every command does: returns of true, false, true give
                // false. Commands without a callback count as true.
                retParseningCheck = retParseningCheck && cmd.IsSuccess;
                i++;
            }

            aCommandInfo.IsSuccess = retParseningCheck;

            if (aCommandInfo.resultFunc != null)
            {
                aCommandInfo.resultFunc(aCommandInfo);
            }
        }
    }



    #region ENUM DATA

    /// <summary>
    /// Unnumbered members count up from the one before: GDDONTMAKETHREAD is 2, GDCHECKNETWORK 4,
    /// GDMYSQLCONNECTION 1002, GDBLOCKEDUSER 2020, GDDUPLICATEDDEVICE 4002.
    /// </summary>
    public enum GDRESULT
    {
        GDUNKNOWNRESULT = 0,
        GDSUCCESS = 1,
        GDDONTMAKETHREAD,
        GDSECURITY,
        GDCHECKNETWORK,
        GDSERVERUPDATE, //5

        GDMYSQLQUERY = 1001,
        GDMYSQLCONNECTION,
        GDMYSQLFETCH,

        GDSAMEVERSION = 2001,
        GDPARAMETER, //2002
        GDDONTFIND,
        GDFRIENDMAX,
        GDDONTFINDUSER,
        GDFAILTOSAVEUSERDATA,
        GDNEEDJOIN, //2007
        GDDUPLICATEDNICK, //2008
        GDFAULTYNICK, //2009
        GDALREADYMEMBER, //2010
        GDLONGNAME,
        GDSHORTNAME,
        GDFAILTRANSACTION,
        GDDONTSAVE,
        GDPROPERTYISMINUS,
        GDNOTINGWORK,
        GDALREADY,
        GDEXPIRE, //2018

        GDOSERROR = 2019,
        GDBLOCKEDUSER,

        GDHTTPGATEWAYERROR = 3001,
        GDCMDNOERROR = 4001,
        GDDUPLICATEDDEVICE,
        GDLONGTIME,
    }

    #endregion

    #region Encryption

    /// <summary>
    /// Inverse of AESEncrypt128: it Base64-decodes the text, decrypts it with the same 16-byte key
    /// derived from key, and reads the bytes as UTF-8.
    /// </summary>
    public static string AESDecrypt128(string textToDecrypt, string key)
    {
        RijndaelManaged rijndaelCipher = new RijndaelManaged();
        rijndaelCipher.Mode = CipherMode.ECB;
        rijndaelCipher.Padding = PaddingMode.PKCS7;
        rijndaelCipher.KeySize = 0x80;
        rijndaelCipher.BlockSize = 0x80;
        byte[] encryptedData = Convert.FromBase64String(textToDecrypt);
        // The key is the UTF-8 bytes of key cut or zero-padded to 16. A 20-byte key keeps its
        // first 16 bytes, and a 10-byte key gets 6 trailing zero bytes.
        byte[] pwdBytes = System.Text.Encoding.UTF8.GetBytes(key);
        byte[] keyBytes = new byte[0x10];
        int len = pwdBytes.Length;
        if (len > keyBytes.Length)
            len = keyBytes.Length;
        System.Array.Copy(pwdBytes, keyBytes, len);
        rijndaelCipher.Key = keyBytes;
        rijndaelCipher.IV = keyBytes;
        byte[] plainText = rijndaelCipher.CreateDecryptor().TransformFinalBlock(encryptedData, 0, encryptedData.Length);
        return System.Text.Encoding.UTF8.GetString(plainText);
    }

    /// <summary>
    /// AES in ECB mode with PKCS7 padding over the UTF-8 text, returned as Base64. 0x80 is 128 bits
    /// for both key and block size.
    /// </summary>
    public static string AESEncrypt128(string textToEncrypt, string key)
    {
        RijndaelManaged rijndaelCipher = new RijndaelManaged();
        rijndaelCipher.Mode = CipherMode.ECB;
        rijndaelCipher.Padding = PaddingMode.PKCS7;

        rijndaelCipher.KeySize = 0x80;
        rijndaelCipher.BlockSize = 0x80;
        byte[] pwdBytes = System.Text.Encoding.UTF8.GetBytes(key);
        byte[] keyBytes = new byte[0x10];
        int len = pwdBytes.Length;
        if (len > keyBytes.Length)
            len = keyBytes.Length;
        System.Array.Copy(pwdBytes, keyBytes, len);
        rijndaelCipher.Key = keyBytes;
        rijndaelCipher.IV = keyBytes;
        ICryptoTransform transform = rijndaelCipher.CreateEncryptor();
        byte[] plainText = System.Text.Encoding.UTF8.GetBytes(textToEncrypt);
        return Convert.ToBase64String(transform.TransformFinalBlock(plainText, 0, plainText.Length));
    }

    public delegate void RequestCallback(string tResult, string tCommandInfoID, int tCommandNo);
    public delegate void CommandIDDelegate(string tCommandID);

    #endregion

    #region class

    public class CommandParam
    {
        public string action;
        public JSONValue param;
        public GraphDogDelegate func;
        bool resultType = true;

        public CommandParam(string _action, JSONValue _param, GraphDogDelegate _func)
        {
            action = _action;
            param = _param;

            func += _func;
        }

        /// <summary>
        /// True by default. getRequest sets it from func's return, or to true when func is null.
        /// </summary>
        public bool IsSuccess
        {
            set
            {
                resultType = value;
            }
            get
            {
                return resultType;
            }
        }

        public void callFunc(JSONValue p)
        {
            func(p);
        }
    }

    /// <summary>
    /// A batch of commands sent as one request. resultFunc runs once, after every command's
    /// callback has run and IsSuccess has been set.
    /// </summary>
    public class CommandsInfo
    {
        public List<CommandParam> commands = new List<CommandParam>();
        public GraphDogResultDelegate resultFunc;
        bool resultType = true;

        public CommandsInfo()
        {
        }

        public void AddCommand(GraphDog.CommandParam param)
        {
            commands.Add(param);
        }

        public void Clear()
        {
            commands.Clear();
            resultFunc = null;
        }

        public void setResultFunc(GraphDogResultDelegate func)
        {
            // += chains handlers, so each call adds one more rather than replacing the last; Clear
            // drops them all.
            resultFunc += func;
        }

        public bool IsSuccess
        {
            set
            {
                resultType = value;
            }
            get
            {
                return resultType;
            }
        }
    }

    #endregion

    #region delegate
    public delegate bool GraphDogDelegate(JSONValue result);

    public delegate JSONValue ResultValueMakerDelegate(JSONValue tParam);
    /// <summary>
    /// Receives what a hooked command's callback returned for the fake result.
    /// </summary>
    public delegate void CallbackReturnCheckerDelegate(bool tCallbakcReturn);

    struct GraphDogHookData
    {
        public ResultValueMakerDelegate resultValueMaker;
        public CallbackReturnCheckerDelegate callbackReturnChecker;
        public GraphDogDelegate hookCallback;
    }

    public delegate void GraphDogResultDelegate(CommandsInfo cInfo);

    #endregion
}
