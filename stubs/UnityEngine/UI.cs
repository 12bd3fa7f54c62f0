// Stand-in for Unity's UI and event system (UnityEngine.UI, UnityEngine.EventSystems): texts, images, the raycaster that lets a canvas take clicks, and the pointer handlers; not the real engine.
namespace UnityEngine.UI
{
	public class Text : Behaviour
	{
		public string text = string.Empty;
	}

	public class Image : Behaviour
	{
		public Sprite sprite;
		public Color color = new Color (1, 1, 1);
	}

	public class GraphicRaycaster : Behaviour
	{
	}
}

namespace UnityEngine.EventSystems
{
	public class BaseEventData
	{
		public GameObject selectedObject;
	}

	public class PointerEventData : BaseEventData
	{
	}

	public interface IPointerDownHandler
	{
		void OnPointerDown (PointerEventData eventData);
	}

	public interface IPointerUpHandler
	{
		void OnPointerUp (PointerEventData eventData);
	}

	public interface IPointerExitHandler
	{
		void OnPointerExit (PointerEventData eventData);
	}
}
