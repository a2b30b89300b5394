/*
 * Counts a lifetime down in whole seconds, shows it in a label, and turns the label red at 5 or
 * below. Seconds lets other scripts read or extend the lifetime.
 */
using TMPro;
using UnityEngine;

public class Timer : MonoBehaviour
{
    [SerializeField] private float LifeTime = 60;
    [SerializeField] private TextMeshProUGUI timer;

    private float Gametime;

    public float Seconds
    {
        get { return LifeTime; }
        set { LifeTime = value; }
    }
    private void Update()
    {
        timer.text = "До  взрыва  осталось" + "  " + LifeTime + "  " + "сек";
        Gametime += Time.deltaTime;

        if (LifeTime == 0)
        {
            Destroy(this);
        }

        // Subtracting 1 instead of resetting keeps the leftover time, so 1.03 s leaves 0.03 toward
        // the next tick.
        if (Gametime >= 1)
        {
            LifeTime -= 1;
            Gametime -= 1;
        }
        if (LifeTime <= 5)
        {
            timer.color = Color.red;
        }
    }
}
