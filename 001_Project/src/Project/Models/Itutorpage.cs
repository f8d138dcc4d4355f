/*
 * Declares the tutor operations that Ctutorpage implements: profile lookup, saving contact
 * messages, registration, update, deletion, sign-in with a stored session Id, name check and
 * subject search.
 */
using System.Collections.Generic;
using System.Web;

namespace Project.Models
{
    public interface Itutorpage
    {
        Tutor Ftutorpage(int id);
        void Fcontact(contact con);
        void Fdelete(int id);
        void Fregister(Tutor obj, Subject sub);
        bool Fsignin(string s, string ss);
        Tutor Fupdate(int id);
        int Fsession();
        void Fconfirmupdate(Tutor obj, Subject sub, int id);
        bool CheckUserName(string s);
        List<Tutor> Fsearch(string s);
    }
}
