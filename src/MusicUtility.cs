/*
 * Small Windows Forms window for tuning a Music object's loop and end positions while it plays.
 * The constructor fills the two text boxes from the song. Every navigation button first pushes the
 * typed values to the song through UpdateMusic, then acts on it.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

namespace DragonTrap
{
    public class MusicUtility : System.Windows.Forms.Form
    {
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox txtLoop;
        private System.Windows.Forms.TextBox txtEnd;
        private System.Windows.Forms.TextBox txtCurPos;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Button btnPlay;
        private System.Windows.Forms.Button btnReset;
        private System.Windows.Forms.Button btnMove;
        private System.Windows.Forms.Button btnUpdate;
        private System.Windows.Forms.Button btnLoop;

        /// <summary>
        /// Starts true to match the "Pause" caption, on the assumption that the song is already
        /// playing when the window opens.
        /// </summary>
        private bool playing = true;
        private Music song;
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.txtLoop = new System.Windows.Forms.TextBox();
            this.txtEnd = new System.Windows.Forms.TextBox();
            this.txtCurPos = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.btnPlay = new System.Windows.Forms.Button();
            this.btnReset = new System.Windows.Forms.Button();
            this.btnMove = new System.Windows.Forms.Button();
            this.btnUpdate = new System.Windows.Forms.Button();
            this.btnLoop = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(18, 31);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(74, 13);
            this.label1.TabIndex = 0;
            this.label1.Text = "Loop Position:";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(23, 57);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(69, 13);
            this.label2.TabIndex = 1;
            this.label2.Text = "End Position:";
            // 
            // txtLoop
            // 
            this.txtLoop.Location = new System.Drawing.Point(98, 24);
            this.txtLoop.Name = "txtLoop";
            this.txtLoop.Size = new System.Drawing.Size(85, 20);
            this.txtLoop.TabIndex = 2;
            // 
            // txtEnd
            // 
            this.txtEnd.Location = new System.Drawing.Point(98, 54);
            this.txtEnd.Name = "txtEnd";
            this.txtEnd.Size = new System.Drawing.Size(85, 20);
            this.txtEnd.TabIndex = 3;
            // 
            // txtCurPos
            // 
            this.txtCurPos.Location = new System.Drawing.Point(113, 102);
            this.txtCurPos.Name = "txtCurPos";
            this.txtCurPos.Size = new System.Drawing.Size(85, 20);
            this.txtCurPos.TabIndex = 5;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(23, 109);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(84, 13);
            this.label3.TabIndex = 4;
            this.label3.Text = "Current Position:";
            // 
            // btnPlay
            // 
            this.btnPlay.Location = new System.Drawing.Point(98, 157);
            this.btnPlay.Name = "btnPlay";
            this.btnPlay.Size = new System.Drawing.Size(64, 29);
            this.btnPlay.TabIndex = 6;
            this.btnPlay.Text = "Pause";
            this.btnPlay.UseVisualStyleBackColor = true;
            this.btnPlay.Click += new System.EventHandler(this.btnPlay_Click);
            // 
            // btnReset
            // 
            this.btnReset.Location = new System.Drawing.Point(12, 157);
            this.btnReset.Name = "btnReset";
            this.btnReset.Size = new System.Drawing.Size(64, 29);
            this.btnReset.TabIndex = 7;
            this.btnReset.Text = "Reset";
            this.btnReset.UseVisualStyleBackColor = true;
            this.btnReset.Click += new System.EventHandler(this.btnReset_Click);
            // 
            // btnMove
            // 
            this.btnMove.Location = new System.Drawing.Point(147, 206);
            this.btnMove.Name = "btnMove";
            this.btnMove.Size = new System.Drawing.Size(95, 29);
            this.btnMove.TabIndex = 8;
            this.btnMove.Text = "Move Near End";
            this.btnMove.UseVisualStyleBackColor = true;
            this.btnMove.Click += new System.EventHandler(this.btnMove_Click);
            // 
            // btnUpdate
            // 
            this.btnUpdate.Location = new System.Drawing.Point(198, 12);
            this.btnUpdate.Name = "btnUpdate";
            this.btnUpdate.Size = new System.Drawing.Size(82, 32);
            this.btnUpdate.TabIndex = 9;
            this.btnUpdate.Text = "Update";
            this.btnUpdate.UseVisualStyleBackColor = true;
            this.btnUpdate.Click += new System.EventHandler(this.btnUpdate_Click);
            // 
            // btnLoop
            // 
            this.btnLoop.Location = new System.Drawing.Point(21, 206);
            this.btnLoop.Name = "btnLoop";
            this.btnLoop.Size = new System.Drawing.Size(95, 29);
            this.btnLoop.TabIndex = 10;
            this.btnLoop.Text = "Move to Loop";
            this.btnLoop.UseVisualStyleBackColor = true;
            this.btnLoop.Click += new System.EventHandler(this.btnLoop_Click);
            // 
            // MusicUtility
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(292, 266);
            this.Controls.Add(this.btnLoop);
            this.Controls.Add(this.btnUpdate);
            this.Controls.Add(this.btnMove);
            this.Controls.Add(this.btnReset);
            this.Controls.Add(this.btnPlay);
            this.Controls.Add(this.txtCurPos);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.txtEnd);
            this.Controls.Add(this.txtLoop);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.Name = "MusicUtility";
            this.Text = "MusicUtility";
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

        public MusicUtility(Music p_song)
        {
            song = p_song;
            InitializeComponent();

            // Requires song to be non-null, since it is read right after the designer setup.
            txtLoop.Text = song.LoopPosition.ToString();
            txtEnd.Text = song.EndPosition.ToString();
        }

        private void btnPlay_Click(object sender, EventArgs e)
        {
            if (playing)
            {
                playing = false;
                song.SetPaused(true);
                btnPlay.Text = "Play";                
            }
            else
            {
                playing = true;
                song.SetPaused(false);
                btnPlay.Text = "Pause";
            }

            // The current position box is refreshed only here, on play and pause clicks.
            txtCurPos.Text = song.CurPos.ToString();
        }

        private void btnMove_Click(object sender, EventArgs e)
        {
            UpdateMusic();
            song.MoveNearEnd();
        }

        private void btnUpdate_Click(object sender, EventArgs e)
        {            
            UpdateMusic();
        }

        private void btnReset_Click(object sender, EventArgs e)
        {
            UpdateMusic();
            // Stops the song and clears any pause, so the Play/Pause state and caption are reset
            // to match.
            song.Stop();
            song.SetPaused(false);
            playing = true;
            btnPlay.Text = "Pause";
        }

        private void btnLoop_Click(object sender, EventArgs e)
        {
            UpdateMusic();
            song.MoveToLoop();
        }

        /// <summary>
        /// Parses both boxes and passes them with the end position first and the loop position
        /// second. If either box fails to parse, a message is shown and the song keeps its previous
        /// positions.
        /// </summary>
        private void UpdateMusic()
        {            
            try
            {
                double loopPos = double.Parse(txtLoop.Text);
                double endPos = double.Parse(txtEnd.Text);
                song.SetLoopPositions(endPos, loopPos);
            }
            catch
            {
                MessageBox.Show("Invalid format.");
            }
        }        
    }
}
