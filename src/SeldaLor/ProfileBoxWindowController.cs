/*
 * Window controller that only holds a profile view and hands it out through GetProfileView.
 */
using VelveLia;
using UnityEngine;

namespace SeldaLor
{
    public class ProfileBoxWindowController : WindowController
    {
        public ProProfileView profileView;
       
        public ProProfileView GetProfileView()
        {
            return profileView;
        }
    }
}
