/*
 * Defines two enum members, Text and Number, with implicit values 0 and 1.
 */
namespace DraroNex
{
    public enum DeviceType
    {
        Text,
        Number
    }
}
