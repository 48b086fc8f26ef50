using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Views;

/// <summary>
/// The launcher's scene, as the player would load it: the views under one parent, the error view beside
/// it, and ViewsController wired to them. The root is returned inactive; activating it wakes the scene.
/// </summary>
public static class LauncherScene
{
    public static GameObject Build()
    {
        var root = new GameObject("Launcher");
        root.SetActive(false);
        GameObject views = Child(root, "Views");

        var info = View<InfoView>(views, "InfoView");
        Bind(info, "_text", Part<Text>(info, "Text"));

        var selectHdd = View<SelectHDDView>(views, "SelectHDDView");
        Bind(selectHdd, "_inputField", Part<InputField>(selectHdd, "Folder"));
        Bind(selectHdd, "_selectButton", Part<Button>(selectHdd, "Select"));
        Bind(selectHdd, "_browseButton", Part<Button>(selectHdd, "Browse"));

        var retryAdvice = View<RetryAdviceView>(views, "RetryAdviceView");
        Bind(retryAdvice, "_retryButton", Part<Button>(retryAdvice, "Retry"));

        var downloading = View<DownloadingView>(views, "DownloadingView");
        Bind(downloading, "_messageText", Part<Text>(downloading, "Message"));
        Bind(downloading, "_loadingImage", Part<Image>(downloading, "Progress"));
        Bind(downloading, "_progressText", Part<Text>(downloading, "Percentage"));

        var deepFreeze = View<DeepFreezeView>(views, "DeepFreezeView");
        Bind(deepFreeze, "_text", Part<Text>(deepFreeze, "Text"));
        Bind(deepFreeze, "_button", Part<Button>(deepFreeze, "Continue"));

        var updated = View<UpdatedView>(views, "UpdatedView");
        Bind(updated, "_startApplicationButton", Part<Button>(updated, "Start"));

        var error = View<ErrorView>(root, "ErrorView");
        Bind(error, "_errorText", Part<Text>(error, "Text"));

        var controller = root.AddComponent<ViewsController>();
        Bind(controller, "_NonErrorParentView", views);
        Bind(controller, "_infoView", info);
        Bind(controller, "_errorView", error);
        Bind(controller, "_selectHddView", selectHdd);
        Bind(controller, "_retryAdviceView", retryAdvice);
        Bind(controller, "_downloadingView", downloading);
        Bind(controller, "_deepFreezeView", deepFreeze);
        Bind(controller, "_views", new AbstractView[] { info, selectHdd, retryAdvice, downloading, deepFreeze, updated, error });
        return root;
    }

    private static GameObject Child(GameObject parent, string name)
    {
        var child = new GameObject(name);
        child.transform.SetParent(parent.transform);
        return child;
    }

    // Views start hidden; ViewsController shows them.
    private static T View<T>(GameObject parent, string name) where T : AbstractView
    {
        GameObject view = Child(parent, name);
        view.SetActive(false);
        return view.AddComponent<T>();
    }

    private static T Part<T>(Component view, string name) where T : Component
    {
        return Child(view.gameObject, name).AddComponent<T>();
    }

    // Sets a [SerializeField] field, as the scene's saved references are set when it loads.
    private static void Bind(object component, string field, object value)
    {
        component.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(component, value);
    }
}
