/*
 * Design-time support for FaqRepeater that turns on template editing and adds three editable
 * template groups, QuestionTemplate, AnswerTemplate and SeparatorTemplate, to the groups the base
 * designer supplies. Initialize stores the edited FaqRepeater in a field, and GetTemplateStyle
 * reads that field to copy the control's matching style into each group. Initialize must therefore
 * run before TemplateGroups is read. Resizing and a preview control are both enabled.
 */
using System.Web.UI.Design.WebControls;
using System.Web.UI.Design;
using System.Web.UI.WebControls;

namespace pelbeDex.UI.Design
{
    public class FaqRepeaterDesigner : DataBoundControlDesigner
    {
        /// <summary>
        /// Set in Initialize from the component being designed; GetTemplateStyle dereferences it,
        /// so it is null until then.
        /// </summary>
        private FaqRepeater control;

        public override bool AllowResize
        {
            get
            {
                return true;
            }
        }

        public override TemplateGroupCollection TemplateGroups
        {
            get
            {
                // get the base ones (header, item, alternatingitem, footer, separator)
                TemplateGroupCollection groups = base.TemplateGroups;

                // add the three template groups for custom templates
                TemplateGroup questionGroup = new TemplateGroup("QuestionTemplate", this.GetTemplateStyle(0));
                // Indexes 0, 1 and 2 select the question, answer and separator styles in
                // GetTemplateStyle; each group name matches the template property name passed to
                // its TemplateDefinition.
                TemplateGroup answerGroup = new TemplateGroup("AnswerTemplate", this.GetTemplateStyle(1));
                TemplateGroup separatorGroup = new TemplateGroup("SeparatorTemplate", this.GetTemplateStyle(2));

                // The last argument names the FaqRepeater template property that the designer
                // reads and writes when the template is edited.
                TemplateDefinition questionTemplateDefinition = new TemplateDefinition(this, "QuestionTemplate", this.Component, "QuestionTemplate");
                TemplateDefinition answerTemplateDefinition = new TemplateDefinition(this, "AnswerTemplate", this.Component, "AnswerTemplate");
                TemplateDefinition separatorTemplateDefinition = new TemplateDefinition(this, "SeparatorTemplate", this.Component, "SeparatorTemplate");

                // support databinding
                questionTemplateDefinition.SupportsDataBinding = true;
                answerTemplateDefinition.SupportsDataBinding = true;
                separatorTemplateDefinition.SupportsDataBinding = true;

                // add support
                questionGroup.AddTemplateDefinition(questionTemplateDefinition);
                answerGroup.AddTemplateDefinition(answerTemplateDefinition);
                separatorGroup.AddTemplateDefinition(separatorTemplateDefinition);
                groups.Add(questionGroup);
                groups.Add(answerGroup);
                groups.Add(separatorGroup);

                return groups;
            }
        }

        protected override bool UsePreviewControl
        {
            get
            {
                return true;
            }
        }

        public override void Initialize(System.ComponentModel.IComponent component)
        {
            // The base initialization runs first; the view flag and the control field are set only
            // after it.
            base.Initialize(component);

            // enable template editing
            this.SetViewFlags(ViewFlags.TemplateEditing, true);
            
            // set the control
            control = (FaqRepeater)component;

        }

        /// <summary>
        /// Builds the style for the template.
        /// </summary>
        private Style GetTemplateStyle(int templateIndex)
        {
            // The style is a new object filled with CopyFrom, so changes to the designer's group
            // style do not reach the control's own style; an index outside 0 to 2 returns an empty
            // style.
            Style style = new Style();

            switch (templateIndex)
            {
                case 0:
                    style.CopyFrom(control.QuestionStyle);
                    break;
                case 1:
                    style.CopyFrom(control.AnswerStyle);
                    break;
                case 2:
                    style.CopyFrom(control.SeparatorStyle);
                    break;
            }
            
            return style;
        }
    }
}
