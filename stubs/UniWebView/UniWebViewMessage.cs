// Stand-in for UniWebView 2's UniWebViewMessage: a "uniwebview://" link the page opened.
public struct UniWebViewMessage
{
    private string _rawMessage;

    public UniWebViewMessage(string rawMessage)
    {
        _rawMessage = rawMessage;
    }

    public string rawMessage
    {
        get { return _rawMessage; }
    }
}
