/*
 * Holds chars in a fixed array of max slots, with top indexing the newest item and -1 meaning
 * empty; push, pop and peek all move or read through top.
 */
namespace tutilities.Bracket.Checker
{
    class Stack
    {
        private int maxSize;
        private char[] stackArray;
        private int top;
        public Stack(int max)        
        {
             maxSize = max;         
             stackArray = new char[maxSize];
             top = -1;
        }
        public void push(char j)
        {
             // Pre-increment puts the first push at index 0.
             stackArray[++top] = j;
         }

        public char pop()
        {
            return stackArray[top--];
        }

         public char peek()
        {
            return stackArray[top];
         }

        public bool isEmpty()
         {
            return (top == -1);
         }
}
}
