// Stand-in for the game's menu button; it prints what it would draw or play.
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;

public class UIShatter : MonoBehaviour
{
    private int _hits;
    private int _hitsToShatter = 3;
    private bool _shattered;
    private bool _pending = false;
    private UnityEvent _onShatter = new UnityEvent();
    private SoundDefinition _crackSound = new SoundDefinition();

    public UnityEvent onShatter => _onShatter;

    public void OnPointerDown(PointerEventData eventData)
    {
        if (_shattered || _pending)
            return;
        _hits++;
        SnapCrack((float)_hits / _hitsToShatter);
        Shake();
        SoundFX.Play(_crackSound);
        if (_hits < _hitsToShatter)
            return;
        _shattered = true;
        Console.WriteLine($"{name} shatters");
        _onShatter.Invoke();
        Destroy(gameObject);
    }

    private void Shake() => Console.WriteLine($"{name} shakes");
    private void SnapCrack(float amount) => Console.WriteLine($"{name} cracks to {amount:0.##}");
}

public class DreamUI : MonoBehaviour { }

public class SoundDefinition { }

public static class SoundFX
{
    public static void Play(SoundDefinition sound) => Console.WriteLine("crack sound plays");
}
