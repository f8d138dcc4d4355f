/*
 * Declares the data operations that controllers depend on; RegisterServices binds it to
 * DBFunctions, which also has deleteBook, deleteVideo and GEetCommintsById outside this contract.
 */
using System.Collections.Generic;
using System.Web;

namespace Project.Models
{
    public interface IDBFunctions
    {
        void save(admin u);
        void saveBookURL(book b);
        List<book> search(string str);
        bool Register(user u);
        bool validateLogin(user u);

        void saveVideo(video v);
        List<video> searchVideos(string v);

        bool validateAdminLogin(admin a);
         void savePost(post p);
        int userid(string uname);

        List<post> retrievePosts();

        void saveComment(comment c);

    }
}
