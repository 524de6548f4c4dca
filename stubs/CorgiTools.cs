// Stand-in for the CorgiTools helpers (a paid engine asset that no registry serves; not the real
// code): coroutines that take a graphic's colour or an object's position to a target over a time.
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public static class CorgiTools
{
    public static IEnumerator FadeImage(Image target, float duration, Color color) => Fade(target, duration, color);

    public static IEnumerator FadeText(Text target, float duration, Color color) => Fade(target, duration, color);

    static IEnumerator Fade(Graphic target, float duration, Color color)
    {
        Color start = target.color;
        for (float t = 0; t < duration; t += Time.deltaTime)
        {
            target.color = Color.Lerp(start, color, t / duration);
            yield return null;
        }
        target.color = color;
    }

    public static IEnumerator MoveFromTo(GameObject target, Vector3 from, Vector3 to, float duration)
    {
        for (float t = 0; t < duration; t += Time.deltaTime)
        {
            target.transform.position = Vector3.Lerp(from, to, t / duration);
            yield return null;
        }
        target.transform.position = to;
    }
}
