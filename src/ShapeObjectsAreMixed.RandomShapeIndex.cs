/*
 * Picks the next shape index so that a match for a goal turns up regularly. If the pool holds more
 * than four shapes and none of the last four matches any current goal, the index of a randomly
 * chosen goal is returned. Otherwise the result is a random index below the level's shape count.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System;

public partial class ShapeObjectsAreMixed : Engine
{
    private int GetRandomIndexForShape()
    {
        // Get all shapes
        var shapes = shapesPool.GetComponentsInChildren<Shape>();
        int newIndex = -1;
        if(shapes.Length > 4){
            // Get the latest 4 shapes
            for (int i = shapes.Length - 1; i >= shapes.Length - 4; --i)
            {
                newIndex = _goals[UnityEngine.Random.Range(0,_goals.Length)].GetComponent<Goal>().index;
                foreach (var _goalObject in _goals)
                {
                    if (_goalObject.GetComponent<Goal>().index == shapes[i].index)
                    {
                        newIndex = -1;
                        break;
                    }
                }

                // One match among the recent shapes ends the search and falls back to a fully
                // random pick.
                if (newIndex == -1)
                {
                    break;   
                }
            }
        }
        return newIndex == -1 ? UnityEngine.Random.Range(0, levels[actualLevel].GetShape()) : newIndex;
    }
}
