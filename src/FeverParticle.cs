using UnityEngine;

/// <summary>
/// LoopAnimation whose frames all come from one Resources path, so Init must run before Play.
/// </summary>
public class FeverParticle : LoopAnimation 
{    
    public void Init(string filePath)
    {
        _sprites = Resources.LoadAll<Sprite>(filePath);
    }
}
