using Xunit;

namespace App.Tests
{
    [Collection("Program")]
    public class StartTests
    {
        private readonly ProgramFixture program;

        public StartTests(ProgramFixture aProgram)
        {
            program = aProgram;
        }

        /// <summary>
        /// The fixture starts the program through Program.Main; once the splash has closed by
        /// itself, the main window holds a blank project and the toolbar is ready.
        /// </summary>
        [Fact]
        public void StartShowsBlankProjectAndReadyToolbar()
        {
            Assert.Equal("enabled True menu True toolbar True canvas True tube panel True tubes 1 window 0 session 0 roots 0 changed False tools True undo False navigation Move", program.StartState);
        }
    }
}
