/// <summary>
/// 面板类型，名字即预制件名
/// </summary>
public enum PanelType
{
    /// <summary>
    /// Names are used verbatim in paths. UIManager loads Const.panelFloder plus the value, and
    /// Layout registers the same string, so both follow a rename.
    /// </summary>
    storyPanel,
    buildingPanel,
    friendPanel,
    friendDetail,
    soilderPanel,
    HeroDetailPanel,
    enemyHero,
    bagPanel,
    searchPanel,
    systemPanel,
    preBattlePanel,
    preBattleHelp,
    BagDetail,
    GetSoilderPanel,
    WaitingPanel,
}

/// <summary>
/// 弹窗头像所在的文件夹
/// </summary>
public enum PopType
{
    hero,
    friend,
    system,
}

/// <summary>
/// 技能作用范围
/// </summary>
public enum SkillType
{
    meSingle,
    enemySingle,
    meAll,
    eAll,
    meRound,
    eRound,
    atk,
}

/// <summary>
/// 战棋状态；idle和normal是同一个值，回家后的idle即本轮结束的normal
/// </summary>
public enum enemyState
{
    normal,
    idle = normal,
    walkTo,
    walkBack,
    attack,
    dead,
}

public enum AnimState
{
    idle,
    attack,
    moveTo,
    moveBack,
    dead,
}

public enum AudioItemType
{
    /// <summary>
    /// The value's name is the clip name: dead matches the clip that Layout registers as
    /// "Audio/dead".
    /// </summary>
    dead,
}

public enum healthType
{
}

public enum weekType
{
}
