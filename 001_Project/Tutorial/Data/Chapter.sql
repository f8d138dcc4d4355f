-- Chapter.accdb: the lesson texts of the two C# courses, one row for each chapter button. ID is
-- declared INT so that it reads back as Int32, as an Access Long Integer does. Button "y" gives a
-- lesson a Program Compare button for the sample program numbered IDNO.
CREATE TABLE CSharpBasic (ID INT, Topic TEXT, Content TEXT, Button TEXT, IDNO INT);
INSERT INTO CSharpBasic VALUES
(1, 'Home', 'C# is a modern, object-oriented language of the .NET platform. This course takes you from your first program to methods, one chapter at a time.', 'n', 1),
(2, 'Overview', 'C# programs are built from classes. They compile to an intermediate language that the .NET runtime runs, with automatic memory management.', 'n', 2),
(3, 'Environment', 'To write C# you need the .NET SDK or Mono and a text editor or an IDE such as Visual Studio. The compiler turns .cs files into an .exe or .dll.', 'n', 3),
(4, 'Program Structure', 'A C# program has using directives, a namespace, a class and a static Main method, where the program starts. Console.WriteLine prints a line.', 'y', 4),
(5, 'Basic Syntax', 'Statements end with a semicolon and blocks are wrapped in braces. Names are case sensitive, and comments start with // or sit between /* and */.', 'n', 5),
(6, 'Data Types', 'Value types such as int, double, bool and char hold their data; reference types such as string, arrays and classes refer to it.', 'n', 6),
(7, 'Type Conversion', 'Widening conversions such as int to long happen on their own; narrowing ones need a cast like (int)3.7. Convert and Parse turn text into numbers.', 'n', 7),
(8, 'Variables', 'A variable is a named place for a value of one type: int count = 0; declares and sets one. A local variable must be set before it is read.', 'n', 8),
(9, 'Constants', 'A const is a value fixed when the program is compiled, such as const double Pi = 3.14159; it can never change afterwards.', 'n', 9),
(10, 'Operators', 'C# has arithmetic (+ - * / %), comparison (== != < >), logical (&& || !) and assignment (= += -=) operators.', 'n', 10),
(11, 'Decision Making', 'if and else run code only when a condition holds; switch picks one of several cases by a value.', 'y', 11),
(12, 'Loops', 'for, while and do-while repeat a block; foreach walks through a collection. break leaves a loop and continue goes on with the next pass.', 'y', 12),
(13, 'Encapsulation', 'Access modifiers such as public, private and protected decide who may use a member, so a class can hide how it works.', 'n', 13),
(14, 'Methods', 'A method is a named block of code with parameters and a return type, such as static int Square(int x) { return x * x; }.', 'y', 14);

CREATE TABLE CSharpIntermidiate (ID INT, Topic TEXT, Content TEXT);
INSERT INTO CSharpIntermidiate VALUES
(1, 'Classes', 'A class is a blueprint for objects: it groups fields, properties and methods. new makes an object of it.'),
(2, 'Inheritance', 'A class can derive from a base class and reuse its members, as in class Dog : Animal.'),
(3, 'Polymorphism', 'A virtual method that a derived class overrides runs the derived version even through a base class reference.'),
(4, 'Interfaces', 'An interface lists members that a class promises to have; a class may implement many interfaces.'),
(5, 'Namespaces', 'Namespaces group related types and keep their names apart; using brings a namespace into scope.'),
(6, 'Structures', 'A struct is a value type: it is copied on assignment and suits small pieces of data such as a point.'),
(7, 'Enums', 'An enum names a set of constant values, such as enum Day { Monday, Tuesday }.'),
(8, 'Properties', 'A property looks like a field to its users but runs get and set code behind it.'),
(9, 'Indexers', 'An indexer lets an object be used with square brackets, like an array.'),
(10, 'Delegates', 'A delegate holds a reference to a method, so a method can be passed around and called later.'),
(11, 'Events', 'An event lets a class tell others that something happened; handlers subscribe with +=.'),
(12, 'Exception Handling', 'try, catch and finally handle run-time errors; throw raises one.'),
(13, 'Generics', 'Generic types such as List<T> work with any type while keeping type safety.'),
(14, 'File I/O', 'The System.IO namespace reads and writes files, for example with File.ReadAllText and StreamWriter.');
