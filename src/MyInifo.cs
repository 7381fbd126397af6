/// <summary>
/// Logged-in user's info (GameManage.MyGameInfo).
/// </summary>
public class MyInifo
{
}
