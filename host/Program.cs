// The program's start on the engine stand-in: until the engine stand-in lands, it only reports that.
System.Console.WriteLine("not yet: the engine stand-in is not written");
