/*
 * A simple holder for a name, an email and an edit text value. The edit text always starts with a
 * space: it is a single space at first, and SetEditText prefixes one, so "abc" is stored as "
 * abc".
 */
using System;

namespace Garmero.Droid
{
    public class Chip
    {
        String mName;
        String mEmail;
        String mEditText = " ";

        /// <summary>
        /// The email comes first here, while the name comes first in the field order.
        /// </summary>
        public Chip(String email, String name)
        {
           mName = name;
           mEmail = email;
        }

        public String GetName()
        {
            return mName;
        }

        public void SetName(String name)
        {
             mName = name;
        }

        public String GetEmail()
        {
            return mEmail;
        }

        public void SetEmail(String email)
        {
              mEmail = email;
        }

        public String GetEditText()
        {
            return mEditText;
        }

        public void SetEditText(String editText)
        {
            mEditText = " " + editText;
        }
    }
}
