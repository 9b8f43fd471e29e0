/*
 * Declares an empty Dictionary class inside the DrariTix.Artifact namespace.
 */
using System.Collections.Generic;
using UnityEngine;

namespace DrariTix
{
    namespace Artifact
    {
        public class Dictionary
        {

        }
    }
}
