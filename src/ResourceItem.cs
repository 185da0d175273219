/*
 * Holds one resource's display name, Guid, numeric index and email address as mutable properties.
 * All four are set together by the constructor and can each be replaced later through their
 * setters.
 */
namespace CalreNex
{
    using System;

    internal class ResourceItem
    {
        private string _FullName;
        private Guid _ID;
        private string _Email;
        /// <summary>
        /// The constructor always assigns Index, so this -1 is overwritten for every instance.
        /// </summary>
        private int _Index = -1;

        /// <summary>
        /// Arguments are stored as given, with no null or range checks.
        /// </summary>
        public ResourceItem(string FullName, Guid ID, int Index, string email)
        {
            this._FullName = FullName;
            this._ID = ID;
            this._Index = Index;
            this._Email = email;
        }

        public string Fullname
        {
            get
            {
                return _FullName;
            }

            set
            {
                _FullName = value;
            }
        }

        public Guid ID
        {
            get
            {
                return _ID;
            }

            set
            {
                _ID = value;
            }
        }

        public int Index
        {
            get
            {
                return _Index;
            }

            set
            {
                _Index = value;
            }
        }

        public string Email
        {
            get
            {
                return _Email;
            }

            set
            {
                _Email = value;
            }
        }
    }
}
