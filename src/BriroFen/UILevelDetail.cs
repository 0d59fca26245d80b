namespace BriroFen
{
	// The detail of a level: level entries open it and a battle's result goes back to it. Its content is its prefab's.
	public class UILevelDetail : UIBaseWindow
	{
		public override void InitWindowOnAwake()
		{
			windowID = WindowID.WindowID_LevelDetail;
			windowData.showMode = UIWindowShowMode.HideOther;
			base.InitWindowOnAwake();
		}
	}
}
