/// <summary>
/// The buy popup for routes: the unlock is saved as "Path"+index in GameModel._mLockPath.
/// </summary>
public class PathBuyPopUp : BuyPopUP
{
	protected override string LockPrefab {
		get { return "Path"; }
	}

	protected override int[] LockArray {
		get { return GameModel._mLockPath; }
	}
}
