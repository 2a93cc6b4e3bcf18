// Stand-in for the publisher's app helper SDK under its other name: hands on to GOS_AppHelper.
public class TORREREN_AppHelper
{
    public static GOS_AppHelper Instance { get { return GOS_AppHelper.Instance; } }
}
