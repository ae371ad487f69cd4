/// <summary>
/// A UILocalize whose text is a format filled with Args, e.g. "unlocked at level {0}".
/// </summary>
public class UILocalizeWithFormat : UILocalize
{
	public string[] Args;

	public override void Localize()
	{
		UILabel label = GetComponent<UILabel>();
		if (label == null || string.IsNullOrEmpty(key))
		{
			return;
		}
		string text = Localization.instance.Get(key);
		label.text = (Args != null && Args.Length > 0) ? string.Format(text, Args) : text;
	}
}
