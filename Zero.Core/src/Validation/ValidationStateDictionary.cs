using System;
using System.Collections.Generic;
using System.Linq;

namespace Zero.Core.Validation
{
    public class ValidationStateDictionary : Dictionary<Type, ValidationState>
    {
        public bool IsValid
        {
            get { return Values.All(c => c.IsValid); }
        }
    }
}
