/// <summary>
/// 设备信息，顺序与BaseDevData.strDefine一致
/// </summary>
public enum eDevInfo
{
    language,
    country,
    dev
}

/// <summary>
/// 购买菜单
/// </summary>
public enum shopId
{
    none,
    shop,
    buyTip,
    buyLevel,
    reward,
    buyLitSingleTorch,
    buyLitAllTorchs
}

/// <summary>
/// 渠道
/// </summary>
public enum channelID
{
    normal,
    muzhiwan
}

public enum CUR_VERSION
{
    V_1,
    V_2
}
