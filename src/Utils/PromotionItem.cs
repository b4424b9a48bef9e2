using System;

namespace Utils
{
	/// <summary>
	/// A notice the menu mascot can show: its texts and buttons, when it may show (canShow, the
	/// delays and minIndex) and how it ranks against the others (priority).
	/// </summary>
	public class PromotionItem
	{
		public int id;
		public string[] textKeys = new string[0];
		public string btn1TextKey = string.Empty;
		public Action<IMenuScreen> btn1Delegate;
		public Action btn3Delegate;
		public Func<bool> canShow;
		public Action onShow;
		public bool dismissable = true;
		public int priority;
		/// <summary>Seconds of play before the item may show.</summary>
		public float minShowDelay;
		/// <summary>Seconds that must pass between two shows of the item.</summary>
		public float minTimeBetweenShows;
		/// <summary>Number of notices shown before this one may show.</summary>
		public int minIndex;

		public static PromotionItem ItemWithAction(Action<PromotionItem> init)
		{
			PromotionItem item = new PromotionItem();
			init(item);
			return item;
		}

		public void OnShow()
		{
			if (onShow != null)
			{
				onShow();
			}
		}
	}
}
