// Stand-in of the Unity engine (not Unity itself): UI components, events and pointer events.
// They keep the values the scripts set and read (texts, sprites, colours, toggles, slider values).
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;

namespace UnityEngine.UI
{
	public class Graphic : Behaviour
	{
		public Color color = Color.white;
	}

	public class Text : Graphic
	{
		public string text = "";
	}

	public class Image : Graphic
	{
		public Sprite sprite;
		/// <summary>
		/// Does nothing here, whereas Unity's SetNativeSize resizes the RectTransform to the
		/// sprite's pixel size.
		/// </summary>
		public void SetNativeSize() { }
	}

	public class Selectable : Behaviour
	{
		public bool interactable = true;
	}

	public class Button : Selectable
	{
		public class ButtonClickedEvent : UnityEvent { }
		public ButtonClickedEvent onClick = new ButtonClickedEvent();
	}

	public class Toggle : Selectable
	{
		bool on;
		public ToggleGroup group;

		// 組の中で入れたものがあれば、ほかは切る
		public bool isOn
		{
			get { return on; }
			set
			{
				// No onValueChanged event is raised here when isOn changes, unlike Unity's Toggle.
				on = value;
				if (value && group != null)
					foreach (Toggle t in group.Toggles()) if (t != this) t.on = false;
			}
		}
	}

	public class ToggleGroup : Behaviour
	{
		internal IEnumerable<Toggle> Toggles()
		{
			return GameObject.Live().SelectMany(g => g.components.OfType<Toggle>()).Where(t => t.group == this);
		}
		public IEnumerable<Toggle> ActiveToggles() { return Toggles().Where(t => t.isOn); }
	}

	public class Slider : Selectable
	{
		float current;
		public float minValue = 0, maxValue = 1;
		public float value
		{
			get { return current; }
			set { current = Math.Max(minValue, Math.Min(maxValue, value)); }
		}
	}

	public class ScrollRect : Behaviour { }

	public class InputField : Selectable
	{
		public string text = "";
	}

	public class LayoutElement : Behaviour
	{
		public float preferredHeight = -1;
	}

	public class CanvasScaler : Behaviour
	{
		public Vector2 referenceResolution = new Vector2(800, 600);
	}
}

namespace UnityEngine.Events
{
	public delegate void UnityAction();
	public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

	public class UnityEvent
	{
		readonly List<UnityAction> calls = new List<UnityAction>();
		public void AddListener(UnityAction call) { calls.Add(call); }
		public void Invoke() { foreach (UnityAction c in calls.ToList()) c(); }
	}
}

namespace UnityEngine.EventSystems
{
	public class PointerEventData { }

	public interface IPointerDownHandler { void OnPointerDown(PointerEventData eventData); }
	public interface IPointerUpHandler { void OnPointerUp(PointerEventData eventData); }
}

namespace UnityEngine.Networking
{
	// スクリプトが using するだけの名前空間 (中身は使われない)
	public class UnityWebRequest { }
}
