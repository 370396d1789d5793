// The console host plays the engine's part: it loads scenes, runs frames and hands on the player's
// input, one verb a line. Each verb that acts is followed by one frame.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static class Host
{
    const BindingFlags Members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

    static Host()
    {
        Scenes.Register();
    }

    public static void Run(string line)
    {
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0)
        {
            return;
        }
        string verb = words[0];
        string name = words.Length > 1 ? words[1] : null;
        if (verb == "load" && name != null)
        {
            Engine.Load(name);
            Engine.Frame();
        }
        else if (verb == "wait" && name != null)
        {
            Wait(float.Parse(name, CultureInfo.InvariantCulture));
        }
        else if (verb == "show")
        {
            Show(name);
        }
        else if (verb == "key" && name != null)
        {
            KeyCode key;
            if (!Enum.TryParse(name, out key))
            {
                Console.WriteLine("No key named " + name);
                return;
            }
            Engine.Press(key);
            Engine.Frame();
        }
        else if (new[] { "click", "down", "up", "enter", "exit", "send", "spray" }.Contains(verb) && name != null)
        {
            GameObject target = Find(name);
            if (target != null && Act(verb, target, words.Skip(2).ToArray()))
            {
                Engine.Frame();
            }
        }
        else
        {
            Console.WriteLine("Unknown verb: " + line);
        }
    }

    public static void Wait(float seconds)
    {
        for (int i = Mathf.RoundToInt(seconds / Engine.Step); i > 0; i--)
        {
            Engine.Frame();
        }
    }

    // NAME or NAME#N, the N-th object of that name in the scene, active or not.
    public static GameObject Find(string name)
    {
        string[] parts = name.Split('#');
        int skip = parts.Length > 1 ? int.Parse(parts[1]) - 1 : 0;
        GameObject found = Engine.Objects().Where(g => g.name == parts[0]).Skip(skip).FirstOrDefault();
        if (found == null)
        {
            Console.WriteLine("No object named " + name);
        }
        return found;
    }

    static bool Act(string verb, GameObject target, string[] rest)
    {
        switch (verb)
        {
            case "click":
                Button button = target.GetComponent<Button>();
                if (button != null)
                {
                    button.OnPointerClick(new PointerEventData());
                }
                return button != null || Say(target.name + " is no button");
            case "down":
                foreach (IPointerDownHandler handler in target.activeInHierarchy ? target.GetComponents<IPointerDownHandler>() : new IPointerDownHandler[0])
                {
                    handler.OnPointerDown(new PointerEventData());
                }
                return true;
            case "up":
                foreach (IPointerUpHandler handler in target.activeInHierarchy ? target.GetComponents<IPointerUpHandler>() : new IPointerUpHandler[0])
                {
                    handler.OnPointerUp(new PointerEventData());
                }
                return true;
            case "enter":
            case "exit":
                GameObject player = Engine.Objects().FirstOrDefault(g => g.tag == "Player" && g.activeInHierarchy);
                Collider playerCollider = player == null ? null : player.GetComponent<Collider>();
                Collider targetCollider = target.GetComponent<Collider>();
                if (!playerCollider || !targetCollider || !playerCollider.isActiveAndEnabled || !targetCollider.isActiveAndEnabled)
                {
                    return Say("No contact between the player and " + target.name);
                }
                string message = verb == "enter" ? "OnTriggerEnter" : "OnTriggerExit";
                target.SendMessage(message, playerCollider);
                player.SendMessage(message, targetCollider);
                return true;
            case "spray":
                ParticleSystem particles = target.GetComponent<ParticleSystem>();
                GameObject hit = rest.Length > 0 ? Find(rest[0]) : null;
                if (particles == null || hit == null || !hit.GetComponent<Collider>())
                {
                    return Say("Usage: spray PARTICLES OBJECT, a particle system and an object with a collider");
                }
                particles.collisions.Add(new ParticleCollisionEvent { colliderComponent = hit.GetComponent<Collider>() });
                target.SendMessage("OnParticleCollision", hit);
                particles.collisions.Clear();
                return true;
            default:
                MethodInfo method = target.GetComponents<MonoBehaviour>().Select(b => Engine.Method(b, rest.FirstOrDefault() ?? "")).FirstOrDefault(m => m != null);
                if (method == null)
                {
                    return Say("No method " + rest.FirstOrDefault() + " on " + target.name);
                }
                ParameterInfo[] parameters = method.GetParameters();
                target.SendMessage(method.Name, parameters.Length == 0 || rest.Length < 2 ? null : Value(rest[1], parameters[0].ParameterType));
                return true;
        }
    }

    static bool Say(string text)
    {
        Console.WriteLine(text);
        return false;
    }

    // A number, bool or enum member, or the named object or its component of that type.
    static object Value(string text, Type type)
    {
        if (type.IsEnum)
        {
            return Enum.Parse(type, text);
        }
        if (!typeof(UnityEngine.Object).IsAssignableFrom(type))
        {
            return Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
        }
        GameObject found = Find(text);
        return found == null || type == typeof(GameObject) ? found : found.GetComponents<Component>().FirstOrDefault(type.IsInstanceOfType);
    }

    static void Show(string name)
    {
        if (name == null)
        {
            Console.WriteLine("Scene " + Engine.SceneName + ", time " + Time.time.ToString("F2") + ", time scale " + Time.timeScale);
            foreach (GameObject shown in Engine.Objects().Where(g => g.activeInHierarchy))
            {
                string label = (shown.transform.parent ? shown.transform.parent.gameObject.name + "/" : "") + shown.name;
                foreach (Component part in shown.GetComponents<Component>())
                {
                    if (part is Text text)
                    {
                        Console.WriteLine("  " + label + ": \"" + text.text + "\"");
                    }
                    else if (part is Image image && !shown.GetComponent<Button>())
                    {
                        Console.WriteLine("  " + label + ": fill " + image.fillAmount.ToString("F2") + (image.sprite ? ", " + image.sprite.name : ""));
                    }
                    else if (part is Slider slider)
                    {
                        Console.WriteLine("  " + label + ": " + slider.value.ToString("F2") + " of " + slider.maxValue);
                    }
                    else if (part is Button button)
                    {
                        Console.WriteLine("  " + label + " [button" + (button.interactable ? "]" : ", locked]"));
                    }
                    else if (part is CanvasGroup group)
                    {
                        Console.WriteLine("  " + label + ": alpha " + group.alpha);
                    }
                }
            }
            return;
        }
        GameObject target = Find(name);
        if (target == null)
        {
            return;
        }
        Console.WriteLine(target.name + (target.activeInHierarchy ? " (active)" : " (inactive)") + ", position " + target.transform.position + ", rotation " + target.transform.localEulerAngles);
        foreach (Component part in target.GetComponents<Component>().Where(c => !(c is Transform)))
        {
            var values = part.GetType().GetFields(Members).Where(f => !f.DeclaringType.IsAssignableFrom(typeof(MonoBehaviour)) || f.Name == "enabled").Where(f => f.FieldType.IsPrimitive || f.FieldType.IsEnum || f.FieldType == typeof(string) || f.FieldType.IsValueType && f.FieldType.Namespace == "UnityEngine");
            Console.WriteLine("  " + part.GetType().Name + ": " + string.Join(", ", values.Select(f => f.Name + " " + f.GetValue(part))));
        }
        Console.WriteLine("  children: " + string.Join(", ", Enumerable.Range(0, target.transform.childCount).Select(i => target.transform.GetChild(i).gameObject.name)));
    }
}
