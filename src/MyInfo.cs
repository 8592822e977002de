/// <summary>The Facebook "me" answer, as far as DataSync reads it.</summary>
public class MyInfo
{
    public string id;
}
