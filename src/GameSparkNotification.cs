/// <summary>
/// A plain value that holds one received notification's message ID, title and body text.
/// </summary>
public struct GameSparkNotification
{
    public string id;
    public string title;
    public string body;

    public GameSparkNotification(string id, string title, string body)
    {
        this.id = id;
        this.title = title;
        this.body = body;
    }
}
