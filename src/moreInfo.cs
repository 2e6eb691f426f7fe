/// <summary>
/// 更多游戏列表的更新状态（下载服务器不在本程序中）
/// </summary>
public class moreInfo
{
    private static moreInfo inst = null;

    /// <summary>
    /// Creates the one shared instance on first access and keeps it for the rest of the run;
    /// isFinishUpdate starts false, and only this class can set it.
    /// </summary>
    public static moreInfo instance
    {
        get
        {
            if (inst == null)
            {
                inst = new moreInfo();
            }
            return inst;
        }
    }

    /// <summary>
    /// 更新的列表已下载完毕
    /// </summary>
    public bool isFinishUpdate { get; private set; }
}
