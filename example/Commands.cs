// The start's commands (README): each input command runs one frame so the game sees it; `wait` runs frames.
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using TMPro;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;

/// <summary>
/// Answers one typed command line. Run dispatches on the first word, and input commands (click,
/// slide, key, mouse, touch, tilt, orient, broadcast) then call StandIn.Step once. wait, ad, show
/// and any error return early without that step, and Show describes a named object from whichever
/// of its components it has.
/// </summary>
public static class Commands
{
    /// <summary>
    /// Uses the invariant culture, so 0.5 is read with a dot whatever the machine's locale; a
    /// malformed number throws FormatException.
    /// </summary>
    static float F(string s) => float.Parse(s, CultureInfo.InvariantCulture);

    public static string Run(string line)
    {
        // RemoveEmptyEntries lets repeated spaces pass; a blank line gives no words and an empty
        // answer.
        string[] a = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (a.Length == 0) return "";
        try
        {
            switch (a[0])
            {
                case "wait":
                    StandIn.Wait(F(a[1]));
                    return "";
                case "click":
                    Button b = StandIn.Find(a[1])?.GetComponent<Button>();
                    // A missing button and one under an inactive parent get the same reply, so
                    // clicks reach only buttons active in the hierarchy.
                    if (b == null || !b.gameObject.activeInHierarchy) return "no active button " + a[1];
                    if (!b.interactable) return a[1] + " is not interactable";
                    b.onClick.Invoke();
                    break;
                case "slide":
                    Slider s = StandIn.Find(a[1])?.GetComponent<Slider>();
                    if (s == null) return "no slider " + a[1];
                    // Setting value through the slider fires onValueChanged, so listeners such as
                    // the volume sliders' handlers in Scenes run as for a drag.
                    s.value = F(a[2]);
                    break;
                case "key":
                    StandIn.Key(Enum.Parse<KeyCode>(a[1], true), a[2] == "down");
                    break;
                case "mouse":
                    // The fourth word picks the state: down gives true, up gives false, any other
                    // word passes null.
                    StandIn.Mouse(new Vector2(F(a[1]), F(a[2])), a[3] == "down" ? true : a[3] == "up" ? false : (bool?)null);
                    break;
                case "touch":
                    StandIn.Touch(new Vector2(F(a[1]), F(a[2])), Enum.Parse<TouchPhase>(a[3], true));
                    break;
                case "tilt":
                    StandIn.Tilt(new Vector3(F(a[1]), F(a[2]), F(a[3])));
                    break;
                case "orient":
                    StandIn.Orient(Enum.Parse<DeviceOrientation>(a[1], true));
                    break;
                case "ad":
                    StandIn.adResult = Enum.Parse<ShowResult>(a[1], true);
                    return "";
                case "broadcast":
                    StandIn.Broadcast(a[1], a[2]);
                    break;
                case "show":
                    return Show(a[1]);
                default:
                    return "unknown command " + a[0];
            }
        }
        catch (Exception e) when (e is IndexOutOfRangeException || e is FormatException || e is ArgumentException)
        {
            // Missing words, bad numbers and unknown enum names all land here, as do exceptions of
            // these types thrown inside a click handler or StandIn call.
            return "bad command: " + line;
        }
        // Reached only by commands that broke out of the switch, so each of them is followed by
        // exactly one frame.
        StandIn.Step();
        return "";
    }

    /// <summary>What the named object shows: active, position, screen point, UI values, animator state.</summary>
    public static string Show(string name)
    {
        GameObject g = StandIn.Find(name);
        if (g == null) return "no object " + name;
        var sb = new StringBuilder($"{name}: active={g.activeInHierarchy} position={g.transform.position} rotation={g.transform.eulerAngles}");
        Camera cam = Camera.main;
        if (cam != null) sb.Append($" screen={(Vector2)cam.WorldToScreenPoint(g.transform.position)}");
        if (g.GetComponent<Slider>() is Slider s) sb.Append($" value={s.value:F2}");
        if (g.GetComponent<Image>() is Image i) sb.Append($" color={i.color} fill={i.fillAmount:F2} sprite={i.sprite?.name}");
        if (g.GetComponent<TextMeshProUGUI>() is TextMeshProUGUI t) sb.Append($" text=\"{t.text}\" color={t.color}");
        if (g.GetComponent<Button>() is Button b) sb.Append($" interactable={b.interactable}");
        if (g.GetComponent<Animator>() is Animator an) sb.Append($" animator={an.currentState} enabled={an.enabled}");
        // Searches inactive children too and reports at most the first two renderers found.
        foreach (Renderer r in g.GetComponentsInChildren<Renderer>(true).Take(2)) sb.Append($" {r.name}.color={r.sharedMaterial?.color}");
        if (g.GetComponent<Player>() is Player p) sb.Append($" rounds={p.roundsWon}");
        if (g.GetComponent<DuelManager>() is DuelManager d)
            sb.Append($" minigame={d.currentMG?.name} rounds={string.Join("-", d.players.Select(x => x.roundsWon))}");
        return sb.ToString();
    }
}
