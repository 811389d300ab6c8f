/*
 * Pairs a command type with a value, and provides a sender that hands out one pooled instance per
 * type instead of allocating a new command on each call.
 */
using UnityStandardAssets.Characters.ThirdPerson;
using UnityEngine;

public class TPCCommand
{
    public TPCCommandType type;
    public float value;

    public TPCCommand(TPCCommandType type, float value)
    {
        this.type = type;
        this.value = value;
    }
}

public class TPCCommandSender
{
    #region CommandPool
    private TPCCommand forwardCommand = new TPCCommand(TPCCommandType.forward, 0);
    private TPCCommand upCommand = new TPCCommand(TPCCommandType.up, 0);
    private TPCCommand strafeCommand = new TPCCommand(TPCCommandType.strafe, 0);
    private TPCCommand turnCommand = new TPCCommand(TPCCommandType.turn, 0);
    private TPCCommand jumpCommand = new TPCCommand(TPCCommandType.jump, 0);
    private TPCCommand hitCommand = new TPCCommand(TPCCommandType.hit, 0);
    #endregion

    /// <summary>
    /// Returns the shared instance for the type with its value overwritten, so a caller that keeps
    /// a returned command sees its value change on the next call for the same type.
    /// </summary>
    public TPCCommand CreateCommand(TPCCommandType type, float value)
    {
        TPCCommand command = null;

        switch (type)
        {
            case TPCCommandType.forward:
                command = forwardCommand;
                break;
            case TPCCommandType.turn:
                command = turnCommand;
                break;
            case TPCCommandType.up:
                command = upCommand;
                break;
            case TPCCommandType.strafe:
                command = strafeCommand;
                break;
            case TPCCommandType.hit:
                command = hitCommand;
                break;
            case TPCCommandType.jump:
                command = jumpCommand;
                break;
        }

        // Values outside the range are pinned to it, e.g. 2.5 becomes 1 and -3 becomes -1, while
        // 0.4 passes through unchanged.
        command.value = Mathf.Clamp(value, -1, 1);

        return command;
    }
}
