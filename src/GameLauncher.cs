using System;
using System.Linq;
using System.Reflection;
using LitFramework;
using LitFramework.HotFix;
using UnityEngine;

/// <summary>
/// The boot object's script: loads the tables, the settings and the account, registers every UI
/// screen with the UI manager, installs the main menu model and opens the main menu.
/// </summary>
public class GameLauncher : MonoBehaviour
{
    public const string MAIN_MENU = "Prefabs/UI/Canvas_MainMenu";

    void Start()
    {
        Configs.Load();
        CommonData.Load();
        AccountManager.Instance.Load();

        // 反射全类名调用: each screen registers its prefab path under its own class name.
        foreach (var type in typeof(GameLauncher).Assembly.GetTypes().Where(t => typeof(BaseUI).IsAssignableFrom(t) && !t.IsAbstract))
        {
            type.GetMethod("RegistSystem", BindingFlags.Public | BindingFlags.Static).Invoke(null, new object[] { type.Name });
        }

        ILRBaseModel.Singleton.Singleton<UIMainModel>.Instance.Install();
        UIManager.Instance.Show(MAIN_MENU);
    }
}
