/// <summary>
/// 游戏数据表
/// </summary>
public class data
{
    public const int MAXLevel = 48;
    //每章关卡数
    public static int[] curPageLenth = { 12, 12, 12, 12 };
    //每章第一关
    public static int[] curlevelid = { 0, 12, 24, 36 };
    public static string[] sdata = { "一", "二", "三", "四" };
    //在线奖励：秒数，体力，火炬
    public static int[,] rewardData = {
        { 600, 5, 0 },
        { 1200, 0, 3 },
        { 1800, 5, 3 },
        { 3600, 10, 5 },
        { 7200, 10, 10 }
    };
    public const int MAXHP = 20;
    public const int MAXTORCH = 20;
    //计费点：价格(元)，体力，火炬，解锁全部关卡
    public static int[,] iapData = {
        { 2, 5, 0, 0 },
        { 4, 12, 0, 0 },
        { 2, 0, 5, 0 },
        { 4, 0, 12, 0 },
        { 6, 10, 10, 0 },
        { 8, 15, 15, 0 },
        { 10, 20, 20, 1 },
        { 15, 30, 30, 1 },
        { 6, 10, 10, 0 },
        { 6, 0, 0, 0 },
        { 6, 0, 0, 0 },
        { 2, 0, 0, 0 }
    };
    /// <summary>
    /// Entry i names row i of iapData; both hold 12 items.
    /// </summary>
    public static string[] iapName = {
        "5点体力",
        "12点体力",
        "5个火炬道具",
        "12个火炬道具",
        "体力火炬组合包",
        "体力火炬超值包",
        "无限闯关礼包",
        "无限闯关豪华包",
        "新手大礼包",
        "激活游戏",
        "继续无限闯关",
        "元购买全部关卡提示"
    };
    //需激活的关卡
    public static int[] m_levelData = { 7 };
}
