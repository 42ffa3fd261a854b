// Stand-in for the Input System package: an actions asset read from its JSON form (maps and their
// actions); the host performs and cancels actions as a device would.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;

namespace UnityEngine.InputSystem
{
    public class InputActionAsset : Object
    {
        readonly List<InputActionMap> maps = new List<InputActionMap>();

        public static InputActionAsset FromJson(string json)
        {
            var asset = new InputActionAsset();
            using JsonDocument document = JsonDocument.Parse(json);
            asset.name = document.RootElement.TryGetProperty("name", out JsonElement name) ? name.GetString() : "";
            foreach (JsonElement map in document.RootElement.GetProperty("maps").EnumerateArray())
            {
                var actionMap = new InputActionMap { name = map.GetProperty("name").GetString() };
                foreach (JsonElement action in map.GetProperty("actions").EnumerateArray())
                    actionMap.actions.Add(new InputAction { name = action.GetProperty("name").GetString() });
                asset.maps.Add(actionMap);
            }
            return asset;
        }

        public InputActionMap FindActionMap(string name) => maps.FirstOrDefault(m => m.name == name);
    }

    public class InputActionMap
    {
        public string name;
        public readonly List<InputAction> actions = new List<InputAction>();

        public InputAction FindAction(string name) => actions.FirstOrDefault(a => a.name == name);
    }

    public class InputAction
    {
        object value;

        public string name;

        public event Action<CallbackContext> performed;
        public event Action<CallbackContext> canceled;

        public T ReadValue<T>() where T : struct => value is T v ? v : default;

        /// <summary>Host side: the control reaches this value (a button press is 1).</summary>
        public void Perform(object value = null)
        {
            this.value = value ?? 1f;
            performed?.Invoke(new CallbackContext(this));
        }

        /// <summary>Host side: the control is let go and reads zero.</summary>
        public void Cancel()
        {
            value = null;
            canceled?.Invoke(new CallbackContext(this));
        }

        public readonly struct CallbackContext
        {
            public InputAction action { get; }
            internal CallbackContext(InputAction action) { this.action = action; }
        }
    }
}
