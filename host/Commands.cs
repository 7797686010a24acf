// The host's typed commands: what a player's taps, the device and the engine's inspector do.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using Common.Managers;
using Common.Managers.States;
using GameUI;
using Gameplay;
using States;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Host
{
    public class Commands
    {
        /// <summary>
        /// Each simulated frame advances the engine by one sixtieth of a second, so "wait 0.5"
        /// becomes RoundToInt(0.5 / FRAME) = 30 frames, and a wait shorter than half a frame runs
        /// none.
        /// </summary>
        const float FRAME = 1f / 60f;

        /// <summary>
        /// Every reply, refusal, exception line and state change is written here, in the order it
        /// happens.
        /// </summary>
        readonly TextWriter output;
        /// <summary>
        /// The state printed last, compared by reference, so one state is announced once however
        /// many frames it lasts.
        /// </summary>
        State lastState;

        public Commands(TextWriter output)
        {
            this.output = output;
        }

        /// <summary>
        /// Scenes.Boot resets the engine and puts the game's start object in an empty world, then
        /// three frames run with a state report after each.
        /// </summary>
        public void Boot()
        {
            Scenes.Boot();
            Frames(3);
        }

        public void Execute(string line)
        {
            // Runs of spaces count as one separator, so "click  X" and "click X" are the same; an
            // empty line leaves no words, and words[0] then throws IndexOutOfRangeException, which
            // is reported as refused.
            string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            try
            {
                // The whole line goes along too, so commands whose last argument may hold spaces
                // can take the rest of the line as it was typed.
                Run(words[0], words.Skip(1).ToArray(), line);
            }
            catch (Exception e) when (e is ArgumentException || e is FormatException || e is IndexOutOfRangeException)
            {
                // Malformed input (a missing argument, a number that doesn't parse, an unknown
                // name or path) throws one of these three types and is answered with "refused"
                // rather than as a game exception.
                output.WriteLine("refused: " + e.Message);
            }
            catch (Exception e)
            {
                // As the engine does with an exception in a UI event: logged, and the game goes on.
                output.WriteLine("Exception: " + e.GetType().Name + ": " + e.Message);
            }
            // Runs whether the command succeeded or failed, so a state change it caused is printed
            // before the next command.
            ReportState();
        }

        void Run(string command, string[] args, string line)
        {
            switch (command)
            {
                case "wait":
                    // Float takes an invariant-culture number of seconds, turned into a whole
                    // count of frames.
                    Frames(Mathf.RoundToInt(Float(args[0]) / FRAME));
                    break;
                case "click":
                case "toggle":
                    // A tap: a button clicks, a toggle flips as its group allows.
                    Selectable tapped = Live<Selectable>(args[0]);
                    // A disabled control throws ArgumentException, so tapping it reads as refused
                    // and no click is sent.
                    if (!tapped.IsInteractable())
                    {
                        throw new ArgumentException(args[0] + " is not interactable");
                    }
                    ((IPointerClickHandler)tapped).OnPointerClick(new PointerEventData());
                    break;
                case "press":
                case "release":
                    Component area = Live<Component>(args[0]);
                    // One pointer object goes to every handler on the object. Press and release
                    // are separate commands, so a control can stay held across several waits.
                    PointerEventData pointer = new PointerEventData { pointerId = 0 };
                    foreach (Component handler in area.GetComponents<Component>())
                    {
                        if (command == "press" && handler is IPointerDownHandler)
                            ((IPointerDownHandler)handler).OnPointerDown(pointer);
                        if (command == "release" && handler is IPointerUpHandler)
                            ((IPointerUpHandler)handler).OnPointerUp(pointer);
                    }
                    break;
                case "type":
                    // Everything after the path is the text, trimmed, so "type Form.field hello
                    // world" sets "hello world" with its inner space kept.
                    Live<InputField>(args[0]).text = line.Substring(line.IndexOf(args[0]) + args[0].Length).Trim();
                    break;
                case "key":
                    // The key is named as a KeyCode member; "on" holds it and any other second
                    // word lets it go. An unknown name makes Enum.Parse throw ArgumentException,
                    // which is reported as refused.
                    Input.SetKey((KeyCode)Enum.Parse(typeof(KeyCode), args[0]), args[1] == "on");
                    break;
                case "axis":
                    Input.SetAxis(args[0], Float(args[1]));
                    break;
                case "touch":
                    // Replaces all touches with one finger, id 0, at the given screen x and y.
                    Input.SetTouches(new Touch { fingerId = 0, position = new Vector2(Float(args[0]), Float(args[1])) });
                    break;
                case "untouch":
                    // Calls SetTouches with no touches at all.
                    Input.SetTouches();
                    break;
                case "tilt":
                    // Only the x component of acceleration is set; y and z are always zero.
                    Input.acceleration = new Vector3(Float(args[0]), 0f, 0f);
                    break;
                case "gui":
                    // Skips the four characters "gui " and queues the rest, trimmed, as the label
                    // to click.
                    GUI.QueueClick(line.Substring(4).Trim());
                    break;
                case "trigger":
                case "untrigger":
                    // The third argument is true for "trigger" and false for "untrigger"; both
                    // objects are looked up by Named, so "NAME[i]" works for each.
                    Engine.SendTrigger(Named(args[0]), Named(args[1]), command == "trigger");
                    break;
                case "collide":
                    // The third argument is an invariant-culture float passed through as is.
                    Engine.SendCollision(Named(args[0]), Named(args[1]), Float(args[2]));
                    break;
                case "set":
                    // The value is the rest of the line after the path, so string members may be
                    // given text with spaces.
                    Set(args[0], line.Substring(line.IndexOf(args[0]) + args[0].Length).Trim());
                    break;
                case "find":
                    // Several of one name are told apart as NAME[i], in this order.
                    Transform[] live = UnityEngine.Object.FindObjectsOfType<Transform>();
                    // Matching is by substring, so "find Coin" also lists "GoldCoin".
                    foreach (Transform found in live.Where(t => t.name.Contains(args[0])))
                    {
                        // Namesakes are counted by exact name in FindObjectsOfType order, the
                        // order Named also uses, so a printed "Coin[1]" can be typed back as a
                        // target.
                        Transform[] namesakes = live.Where(t => t.name == found.name).ToArray();
                        output.WriteLine("  " + found.name + (namesakes.Length > 1 ? "[" + Array.IndexOf(namesakes, found) + "]" : "") + " " + found.position);
                    }
                    break;
                case "show":
                    if (args.Length > 0)
                        ShowObject(Named(line.Substring(5).Trim()));
                    else
                        Show();
                    break;
                default:
                    // The ArgumentException makes an unknown command print as refused.
                    throw new ArgumentException("unknown command " + command);
            }
        }

        void Frames(int count)
        {
            // Reports after every frame, so a state change lands in the output at the frame it
            // happened, between the lines of other frames; a count of zero or less runs no frames.
            for (int i = 0; i < count; i++)
            {
                Engine.Frame(FRAME);
                ReportState();
            }
        }

        void ReportState()
        {
            State current = Current();
            // At start both are null, so nothing is printed until a state appears; "none" is
            // printed only if a state was seen and the machine later disappears.
            if (current != lastState)
            {
                lastState = current;
                output.WriteLine("state: " + (current == null ? "none" : current.GetType().Name));
            }
        }

        static State Current()
        {
            // With no StateMachineManager alive, for instance before the main scene loads, there
            // is no current state.
            StateMachineManager machine = UnityEngine.Object.FindObjectOfType<StateMachineManager>();
            return machine == null ? null : machine.currentState;
        }

        void Show()
        {
            StateMachineManager machine = UnityEngine.Object.FindObjectOfType<StateMachineManager>();
            // The machine's private "stack" field is read by reflection; with no machine the list
            // is empty and "states:" is printed with nothing after it.
            var stack = machine == null ? new List<State>() : (List<State>)typeof(StateMachineManager)
                .GetField("stack", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(machine);
            output.WriteLine("states: " + string.Join(" > ", stack.Select(s => s.GetType().Name)));
            output.WriteLine("coins: " + PlayerData.coins);
            CommonUIManager common = UnityEngine.Object.FindObjectOfType<CommonUIManager>();
            if (common != null)
                output.WriteLine("top bar coins: " + common.topBar.coinsCounter.text.text);
            // Every entry GUI recorded as drawn in the last frame, one per line.
            GUI.drawnLastFrame.ForEach(drawn => output.WriteLine("  " + drawn));
            State current = Current();
            // A state without a public "connector" field, or whose connector is null, ends the
            // report after the shared lines above.
            FieldInfo connectorField = current == null ? null : current.GetType().GetField("connector");
            Component connector = connectorField == null ? null : (Component)connectorField.GetValue(current);
            if (connector == null)
            {
                return;
            }
            GameplayState level = current as GameplayState;
            if (level != null && level.playerAnimal != null)
            {
                // Player lines only appear in a gameplay state whose playerAnimal exists; Number
                // rounds each reading to one decimal, so a speed of 7.46 prints as 7.5.
                Animals.Animal animal = level.playerAnimal;
                Animation clips = animal.GetComponentInChildren<Animation>();
                output.WriteLine("  player: " + animal.transform.position + " heading " + Number(animal.transform.eulerAngles.y)
                    + " speed " + Number(animal.velocityMagnitude) + (animal.isGrounded ? " grounded" : " in the air") + (animal.isDashing ? " dashing" : "")
                    + ", dash bar " + Number(level.connector.dashBarImage.fillAmount) + ", clip " + string.Join(" ", clips.Cast<AnimationState>().Where(clip => clips.IsPlaying(clip.name)).Select(clip => clip.name))
                    + ", sounds " + string.Join(" ", UnityEngine.Object.FindObjectsOfType<AudioSource>()
                        .Where(s => s.isPlaying && s.clip != null && (s.GetComponentInParent<Animals.Animal>() == animal || s.name == "Sound")).Select(s => s.clip.name)));
                // The player's animal and the state's current quest are both printed, with the
                // jump distance rounded to one decimal place.
                QuestsStats stats = level.quests.stats;
                output.WriteLine("  quest: " + level.quests.currentQuest.QuestDescription + ", jumped " + Number(stats.jumpedMeters) + " m, dances " + stats.dancesMade);
            }
            if (current is GarageState)
            {
                // In the garage the only extra reading is the camera's yaw.
                output.WriteLine("  camera yaw: " + Number(CameraController.get.transform.eulerAngles.y));
            }
            // Every public field of the connector goes through ShowValue, which prints only what
            // it knows and skips anything inactive.
            foreach (FieldInfo field in connector.GetType().GetFields())
            {
                object value = field.GetValue(connector);
                // Each array element is shown on its own, named like "starButtons[2]".
                if (value is Array)
                {
                    for (int i = 0; i < ((Array)value).Length; i++)
                        ShowValue(field.Name + "[" + i + "]", ((Array)value).GetValue(i));
                }
                else
                    ShowValue(field.Name, value);
            }
        }

        /// <summary>
        /// A live object's position, rotation, layer and whether active, what the game sets on its lights, flares
        /// and animator, and the plain values of the game's components on it.
        /// </summary>
        void ShowObject(GameObject shown)
        {
            // Position and euler rotation use Vector3's own text form; activeInHierarchy is false
            // if any parent is inactive.
            output.WriteLine("  " + shown.name + " " + shown.transform.position + " rotation " + shown.transform.eulerAngles + " layer " + shown.layer + (shown.activeInHierarchy ? " active" : " inactive"));
            // Each Light or LensFlare prints its enabled flag and color.
            foreach (Behaviour light in shown.GetComponents<Behaviour>().Where(c => c is Light || c is LensFlare))
                output.WriteLine("  " + light.GetType().Name + (light.enabled ? " on " : " off ") + (light is Light ? ((Light)light).color : ((LensFlare)light).color));
            foreach (Animator animator in shown.GetComponents<Animator>())
            {
                // The Animator's bool parameters come from its private "bools" dictionary, read by
                // reflection and printed in the dictionary's order.
                var bools = (Dictionary<string, bool>)typeof(Animator).GetField("bools", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(animator);
                output.WriteLine("  Animator" + string.Concat(bools.Select(b => " " + b.Key + ": " + b.Value)));
            }
            // Only components whose type is in the game's assembly, the one holding StartGame, are
            // listed; engine components are skipped.
            foreach (Component component in shown.GetComponents<Component>().Where(c => c.GetType().Assembly == typeof(StartGame).Assembly))
            {
                output.WriteLine("  " + component.GetType().Name);
                foreach (MemberInfo member in component.GetType().GetMembers(BindingFlags.Instance | BindingFlags.Public))
                {
                    FieldInfo field = member as FieldInfo;
                    PropertyInfo property = member as PropertyInfo;
                    // Only value-typed public fields and non-indexed properties are printed;
                    // references are left out.
                    if (field != null ? field.FieldType.IsValueType : property != null && property.PropertyType.IsValueType && property.GetIndexParameters().Length == 0)
                        output.WriteLine("    " + member.Name + ": " + (field != null ? field.GetValue(component) : property.GetValue(component)));
                }
            }
        }

        void ShowValue(string name, object value)
        {
            GameObject group = value as GameObject;
            // A GameObject field counts as a group only while it is active and has a Text
            // somewhere under it; the first Text found is the one printed.
            if (group != null && group.activeInHierarchy && group.GetComponentInChildren<Text>() != null)
            {
                // A group object: the text inside it.
                output.WriteLine("  " + name + ": " + group.GetComponentInChildren<Text>().text);
                return;
            }
            Component component = value as Component;
            // Anything that is neither such a group nor a component on an active object prints
            // nothing, so hidden controls drop out of the list.
            if (component == null || !component.gameObject.activeInHierarchy)
                return;
            // Selectable is tested first, so a control that also takes pointer-down is listed with
            // its interactable flag and not as a plain held area.
            if (value is Selectable)
            {
                UpgradeItemController item = component.GetComponentInChildren<UpgradeItemController>();
                // With an UpgradeItemController under the button, " owned" is printed when its
                // owned object is active and " price" plus its price text otherwise; without one
                // nothing is added.
                string status = item == null ? "" : item.ownedGameObject.activeSelf ? " owned" : " price " + item.priceText.text;
                output.WriteLine("  " + name + (((Selectable)value).interactable ? "" : " (not interactable)") + status);
            }
            else if (value is IPointerDownHandler)
                // A held button or area.
                output.WriteLine("  " + name);
            else if (value is Text)
                output.WriteLine("  " + name + ": " + ((Text)value).text);
            else if (value is RectTransform && component.transform.Cast<Transform>().Any())
            {
                // A level group: the index of the child it shows.
                output.WriteLine("  " + name + ": " + component.transform.Cast<Transform>().ToList().FindIndex(child => child.gameObject.activeSelf));
            }
        }

        /// <summary>
        /// "Type.field": a field or property of the live component of that type, which must be active.
        /// </summary>
        static T Live<T>(string path) where T : class
        {
            // "Type.field[i]": element i of an array field.
            int index;
            // "Player.buttons[2]" leaves path as "Player.buttons" and index 2; a path with no
            // index gets -1.
            path = WithoutIndex(path, out index);
            // Member and LiveComponent both take the first live component of the named type, so
            // the member is read from that object.
            object value = Member(path).GetValue(LiveComponent(path));
            // An index beyond the array makes Array.GetValue throw IndexOutOfRangeException, which
            // is reported as refused.
            value = index < 0 ? value : ((Array)value).GetValue(index);
            Component component = value as Component;
            // The target must be a component of type T on an active object; anything else,
            // including null or a GameObject, throws ArgumentException.
            if (component == null || !(value is T) || !component.gameObject.activeInHierarchy)
            {
                throw new ArgumentException(path + " is not an active " + typeof(T).Name);
            }
            return (T)value;
        }

        void Set(string path, string text)
        {
            Accessor member = Member(path);
            Type type = member.Type;
            // Enums are parsed by member name, strings are used as given, and anything else goes
            // through Convert.ChangeType with the invariant culture: "0.5" becomes a float 0.5 and
            // "True" becomes a bool true.
            object value = type.IsEnum ? Enum.Parse(type, text)
                : type == typeof(string) ? text
                : Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
            // A property with no setter makes the reflection call throw ArgumentException, so it
            // too is reported as refused.
            member.SetValue(LiveComponent(path), value);
        }

        static Component LiveComponent(string path)
        {
            // The type is everything before the last dot, so
            // "Common.Managers.StatsManager.itemsBought" looks for the type
            // "Common.Managers.StatsManager".
            string typeName = path.Substring(0, path.LastIndexOf('.'));
            // A type matches by its short name or its full name, searched only in the game's
            // assembly.
            Type type = typeof(StartGame).Assembly.GetTypes().FirstOrDefault(t => t.Name == typeName || t.FullName == typeName);
            // The first live component that is an instance of the type wins, so a subclass counts,
            // and with several the FindObjectsOfType order decides.
            Component component = type == null ? null : UnityEngine.Object.FindObjectsOfType<Component>().FirstOrDefault(c => type.IsInstanceOfType(c));
            if (component == null)
            {
                throw new ArgumentException("no live " + typeName);
            }
            return component;
        }

        static Accessor Member(string path)
        {
            string typeName = path.Substring(0, path.LastIndexOf('.'));
            string name = path.Substring(path.LastIndexOf('.') + 1);
            // The member is looked up on the live component's actual type, which may be a subclass
            // of the named one.
            Type type = LiveComponent(path).GetType();
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.FlattenHierarchy;
            // Each base type is searched in turn because reflection on a derived type does not
            // return private fields of its base classes; at each level a field is tried before a
            // property.
            for (Type t = type; t != null; t = t.BaseType)
            {
                FieldInfo field = t.GetField(name, flags);
                if (field != null) return new Accessor(field.FieldType, field.GetValue, field.SetValue);
                PropertyInfo property = t.GetProperty(name, flags);
                if (property != null) return new Accessor(property.PropertyType, property.GetValue, property.SetValue);
            }
            // LiveComponent has already thrown if no such component is alive, so this message
            // means the type was found but has no such member.
            throw new ArgumentException(typeName + " has no " + name);
        }

        /// <summary>
        /// Gives a field and a property the same shape: the member's type plus get and set calls
        /// taking the target object.
        /// </summary>
        class Accessor
        {
            public readonly Type Type;
            public readonly Func<object, object> GetValue;
            public readonly Action<object, object> SetValue;

            public Accessor(Type type, Func<object, object> getValue, Action<object, object> setValue)
            {
                Type = type;
                GetValue = getValue;
                SetValue = setValue;
            }
        }

        /// <summary>
        /// A live object by name, or "NAME[i]": the i-th of that name, as find lists them.
        /// </summary>
        static GameObject Named(string name)
        {
            int index;
            name = WithoutIndex(name, out index);
            // Exact name match in FindObjectsOfType order; a plain name takes the first one found,
            // and an index past the last match gives null.
            GameObject found = UnityEngine.Object.FindObjectsOfType<Transform>().Where(t => t.name == name).Select(t => t.gameObject).ElementAtOrDefault(Math.Max(index, 0));
            if (found == null)
            {
                throw new ArgumentException("no live object " + name);
            }
            return found;
        }

        /// <summary>
        /// "NAME[i]" gives NAME and i; a plain name gives itself and -1.
        /// </summary>
        static string WithoutIndex(string text, out int index)
        {
            // "Coin[2]" gives "Coin" and 2, "Coin" gives itself and -1; a non-numeric index such
            // as "Coin[a]" makes int.Parse throw FormatException.
            index = text.EndsWith("]") ? int.Parse(text.Substring(text.LastIndexOf('[') + 1).TrimEnd(']')) : -1;
            return index < 0 ? text : text.Substring(0, text.LastIndexOf('['));
        }

        static string Number(float value)
        {
            // One decimal with a dot in every culture: 3.14159 prints as "3.1".
            return value.ToString("0.0", CultureInfo.InvariantCulture);
        }

        static float Float(string text)
        {
            // The invariant culture makes "0.5" parse the same whatever the machine's locale.
            return float.Parse(text, CultureInfo.InvariantCulture);
        }
    }
}
