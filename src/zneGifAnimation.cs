/// <summary>
/// Type of ZneGifLoader's animation field.
/// </summary>
public class zneGifAnimation {
}
