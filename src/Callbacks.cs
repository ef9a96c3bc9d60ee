/*
 * Delegate types named by signature: a parameterless void callback, single-argument void
 * callbacks, and parameterless ones returning bool or float.
 */
namespace burger
{
    public static class Callbacks
    {
        public delegate void Void();

        public delegate void VDouble(double d);

        public delegate void VFloat(float f);

        public delegate void VInt(int i);

        public delegate void VBool(bool b);

        public delegate void VString(string s);

        public delegate bool Bool();

        public delegate float Float();
    }
}
