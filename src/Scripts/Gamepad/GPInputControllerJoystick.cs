/*
 * Pairs two controller axes into one stick. process refreshes both values, and
 * getInputManagerAxiss returns their input-manager entries in x-then-y order.
 */
using UnityEngine;
using System.Collections.Generic;

public class GPInputControllerJoystick : GPInputJoystick
{
    public GPInputControllerJoystick(string xName,int xId, string yName, int yId)
    {
        xAxis = new GPInputControllerAxis(xName, xId);

        yAxis = new GPInputControllerAxis(yName, yId);
    }

    public override void process(string pre)
    {
        xAxis.process(pre);
        yAxis.process(pre);
    }

    public override List<GPInputManagerAxis> getInputManagerAxiss(string pre, int player)
    {
        List<GPInputManagerAxis> axis = new List<GPInputManagerAxis>();
        axis.Add(xAxis.getInputManager(pre, player, false));
        // The y entry is built inverted and x is not, so the y value read back has the opposite
        // sign of the raw axis.
        axis.Add(yAxis.getInputManager(pre, player, true));
        return axis;
    }

}
