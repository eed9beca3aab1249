// The scene table (build index → the builder that makes that scene's objects) and the labels,
// buttons and dialogs the scenes share.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

static partial class Scenes
{
    static readonly Dictionary<int, Action> table = new Dictionary<int, Action>
    {
        { 0, Boot },
        { 1, Loader },
        { 2, Lobby },
        { 3, Matchmaking },
        { 4, BotMatch },
        { 5, Tutorial },
        { 6, TwoSeat },
        { 7, HotSeat },
        { 8, OldNetwork },
    };

    public static bool Create(int index)
    {
        if (!table.TryGetValue(index, out Action build)) return false;
        build();
        return true;
    }

    static Text Label(string name, Transform parent, string text = "")
    {
        Text label = Build.Obj<Text>(name, parent);
        label.font = GameAssets.standardFont;
        label.text = text;
        return label;
    }

    /// <summary>A label showing interface text `id` (Localization/Interface), refreshed by LocalizeMe when the language changes.</summary>
    static Text LocalizedLabel(string name, Transform parent, int id, bool big = false)
    {
        Text label = Label(name, parent);
        if (big) label.font = GameAssets.standardFontBig;
        label.gameObject.AddComponent<LocalizeMe>().textKontainer = GameAssets.Text(id);
        return label;
    }

    /// <summary>A button with its localized label (named "Label", or "Text" on the match scenes' buttons).</summary>
    static Button LabeledButton(string name, Transform parent, UnityAction onClick, int textId, bool active = true, string label = "Label")
    {
        Button button = Build.Button(name, parent, onClick, active);
        LocalizedLabel(label, button.transform, textId);
        return button;
    }

    /// <summary>A dialog, inactive: Dialogs on the root and child 0 "Holder" with the Animator whose close
    /// animation ends in DialogDidClose and FullDialogHolderController; returns the holder.</summary>
    static Transform DialogHolder(string name, Transform parent)
    {
        Dialogs dialog = Build.Obj<Dialogs>(name, parent, false);
        Animator holder = Build.Obj<Animator>("Holder", dialog.transform);
        Build.Event(holder, "CloseDialog", 0.3f, "DialogDidClose");
        holder.gameObject.AddComponent<FullDialogHolderController>();
        return holder.transform;
    }
}
