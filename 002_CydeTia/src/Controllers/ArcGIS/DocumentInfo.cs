/*
 * A mutable bag of six descriptive text fields about a document, with no logic, defaults or
 * validation; every value is null until a caller assigns it.
 */
namespace CydeTia.Models {

    public class DocumentInfo {
        private string _title;
        private string _author;
        private string _comments;
        private string _subject;
        private string _category;
        private string _keywords;
        /// <summary>
        /// Unlike the lowercase-named models beside it, this type uses capitalized property names,
        /// so any name-based mapping of it sees Title, Author, Comments, Subject, Category and
        /// Keywords.
        /// </summary>
        public string Title {
            get {
                return _title;
            }
            set {
                _title = value;
            }
        }

        public string Author {
            get {
                return _author;
            }
            set {
                _author = value;
            }
        }

        public string Comments {
            get {
                return _comments;
            }
            set {
                _comments = value;
            }
        }

        public string Subject {
            get {
                return _subject;
            }
            set {
                _subject = value;
            }
        }

        public string Category {
            get {
                return _category;
            }
            set {
                _category = value;
            }
        }

        public string Keywords {
            get {
                return _keywords;
            }
            set {
                _keywords = value;
            }
        }
    }
}
