/*
 * Holds the ASCII SOH, STX and ETX control bytes as constants.
 */
namespace obmeno.hkex.prsplus
{
    public class PRSPlusControlCharacter
    {
        public const byte SOH = 0x01;
        public const byte STX = 0x02;
        public const byte ETX = 0x03;
    }
}
