/*
 * Pairs one user with a list of access rights for a view.
 */
namespace Zero.WebHelper.ViewModels
{
    using System.Collections.Generic;
    using Zero.Core.Model;


    public class AccessModel
    {

       
        public User user { get; set; }

        public List<Zero.Core.Model.AccessRight> AccessRights { get; set; }
    }
}
