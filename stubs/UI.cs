// A plain stand-in for Unity's UI and events, not Unity itself: only the members that src/, the
// example and the tests call.
using System;

namespace UnityEngine.UI {
	public class Graphic : Component {
		public Color color = new Color(1f, 1f, 1f, 1f);
	}
	public class Text : Graphic {
		public string text;
	}
	public class Image : Graphic {
	}
}

namespace UnityEngine.Events {
	public delegate void UnityAction();

	[Serializable]
	public class UnityEvent {
		UnityAction calls;

		public void AddListener(UnityAction call) {
			calls += call;
		}
		public void Invoke() {
			calls?.Invoke();
		}
	}
}
