using UnityEngine;

/// <summary>The answer of a lobby web request: Sucess with the answer's body, or Failed with the error.</summary>
public class HttpResult
{
    public enum ResultType { Sucess, Failed }

    public ResultType resultType;
    public object resultObject;
}

/// <summary>
/// Requests to the lobby's web server. Its answers are JSON objects {"result": "ok" or an error
/// text, "body": the answer}.
/// </summary>
public class HttpConnect
{
    private static HttpConnect instance;

    public static HttpConnect Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new HttpConnect();
            }
            return instance;
        }
    }

    public WWW HttpRequestAli(string url)
    {
        return new WWW(url);
    }

    public HttpResult BaseResult(WWW www)
    {
        HttpResult result = new HttpResult { resultType = HttpResult.ResultType.Failed, resultObject = www.error };
        if (string.IsNullOrEmpty(www.error))
        {
            JSONObject answer = new JSONObject(www.text);
            if (answer["result"].str == "ok")
            {
                result.resultType = HttpResult.ResultType.Sucess;
                result.resultObject = answer["body"];
            }
            else
            {
                result.resultObject = answer["result"].str;
            }
        }
        return result;
    }
}
