/// <summary>
/// 资源路径，都在Resources下
/// </summary>
public class Const
{
    /// <summary>
    /// Callers append a name directly, so each folder keeps its trailing slash: panelFloder plus
    /// bagPanel gives "Prefabs/Panel/bagPanel".
    /// </summary>
    public const string panelFloder = "Prefabs/Panel/";
    public const string gamePrefabFloder = "Prefabs/Game/";
    public const string heroIconFloderPath = "Textures/Hero/";
    public const string friendIconFloderPath = "Textures/Friend/";
    public const string systemIconFloderPath = "Textures/System/";
    public const string skillIconFlolderPath = "Textures/Skill/";
    public const string clipFloder = "Audio/";
    //配置表
    public const string configFloder = "Config/";
}
