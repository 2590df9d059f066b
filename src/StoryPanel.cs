/*
 * Shows a story's lines in a single text field.
 */
using UnityEngine;
using UnityEngine.UI;

public class StoryPanel : PanelBase
{
    public Text content;

    /// <summary>
    /// 剧情，一行一句
    /// </summary>
    public override void Refresh(object data)
    {
        base.Refresh(data);
        StoryData d = data as StoryData;
        // Lines are joined with newlines, so {"a", "b"} becomes "a\nb"; a null strs throws.
        content.text = string.Join("\n", d.strs);
    }
}
