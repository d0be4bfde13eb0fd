/*
 * Holds a grid cell's integer x and y, set together through setXY and read back separately; its
 * trigger callbacks and frame methods have empty bodies.
 */
using System.Collections.Generic;
using UnityEngine;

public class GridItem : MonoBehaviour
{
    private int _x;
    private int _y;
    List<BaseUnit> containUnits_;

    public void setXY(int x, int y)
    {
        _x = x;
        _y = y;
    }

    public int getX()
    {
        return _x;
    }

    public int getY()
    {
        return _y;
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
    }

    private void OnTriggerExit2D(Collider2D collision)
    {
    }

    // Use this for initialization
    void Start()
    {
        
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
