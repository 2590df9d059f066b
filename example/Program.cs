/*
 * Console driver that loads the main scene, then reads commands from standard input until the
 * stream ends. Each non-blank line is split on spaces or tabs and handed to Run, and one frame is
 * advanced after each command that succeeds. Any exception, such as a missing argument or a bad
 * number, is printed, and no frame is advanced for that line.
 */
using System;
using System.Globalization;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// 控制台启动：参数是部落名，之后从标准输入读命令，每条命令后走一帧
/// show | click X | drag X Y | slide X V | key K | wait S   （X是名字或#id）
/// </summary>
public static class Program
{
    public static void Main(string[] args)
    {
        GameManager.bridgeData = args.Length > 0 ? args[0] : "无名";
        // Must run before LoadScene, because it registers the "main" and "battle" scene builders
        // that loading looks up.
        Layout.Register();
        SceneManager.LoadScene("main");
        // One frame after loading lets the new scene start before the first command arrives.
        Host.Frame();

        string line;
        while ((line = Console.ReadLine()) != null)
        {
            string[] p = line.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
            if (p.Length == 0)
            {
                continue;
            }
            try
            {
                Run(p);
                Host.Frame();
            }
            catch (Exception e)
            {
                Console.WriteLine("错误: " + e.Message);
            }
        }
    }

    static void Run(string[] p)
    {
        switch (p[0])
        {
            case "show":
                Console.WriteLine(Host.Dump());
                break;
            case "click":
                Host.Click(p[1]);
                break;
            case "drag":
                Host.Drag(p[1], p[2]);
                break;
            case "slide":
                // With the invariant culture the decimal point is always ".", e.g. "slide volume
                // 0.5".
                Host.Slide(p[1], float.Parse(p[2], CultureInfo.InvariantCulture));
                break;
            case "key":
                // Parsing ignores case, so "key space" resolves to KeyCode.Space.
                Host.Key((KeyCode)Enum.Parse(typeof(KeyCode), p[1], true));
                break;
            case "wait":
                Host.Run(float.Parse(p[1], CultureInfo.InvariantCulture));
                break;
            default:
                throw new ArgumentException("未知命令 " + p[0]);
        }
    }
}
