/*
 * Singleton broadcaster of fever events. Each method calls the IFeverObserver method of the same
 * name, through reflection, on every registered observer that implements that interface.
 */
using UnityEngine;

public class FeverSubject : Subject<FeverSubject> {

    public void FeverCutIn() { this.CustomNotify<IFeverObserver>("FeverCutIn"); }

    public void FeverStart() { this.CustomNotify<IFeverObserver>("FeverStart"); }

    public void FeverHurryUp() { this.CustomNotify<IFeverObserver>("FeverHurryUp"); }

    public void FeverEnd() { this.CustomNotify<IFeverObserver>("FeverEnd"); }
}
