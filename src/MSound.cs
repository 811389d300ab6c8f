/*
 * The shared volume of sound effects, from 0 to 1. Weapons and SoundPlayer read it each time they
 * play a sound; SoundSettings sets it. MMusic holds the music's volume the same way.
 */
public class MSound
{
    private static float _volume = 1f;

    public static float volume
    {
        get { return _volume; }
        set { _volume = value; }
    }
}
