/// <summary>
/// Indexes of the clips in Resources/Audio/Buenos that ControlGame plays through MyAudioManager.
/// </summary>
public static class e_SoundEffects {

	public const int gritoARodao = 0;
	public const int aplausos2 = 1;
}
