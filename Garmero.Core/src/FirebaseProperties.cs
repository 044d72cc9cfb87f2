/*
 * Holds a single constant user property key, "email".
 */
using Garmero.Core;

namespace Garmero.Core
{
    public static class FirebaseProperties { 
    
        public static readonly string EMAIL = "email";
    }
}
