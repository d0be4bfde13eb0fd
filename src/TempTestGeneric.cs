/*
 * Sample1<T> accepts only BaseUnit or its subclasses, so Kill can call die on its member;
 * TempClass declares fields for several unit types and calls die and Kill through them.
 */
using System;

public class Sample1<T> where T : BaseUnit
{
    T member;

    public void Kill()
    {
        member.die();
    }

}

public class Sample2 : BaseUnit { }

public class TempClass
{
    Sample1<ChargeUnit> sc;
    Sample1<ExplodeUnit> es;
    Sample1<BaseUnit> bs;
    Sample2 child;

    public void Func()
    {
        child.die();
        sc.Kill();
    }
}
